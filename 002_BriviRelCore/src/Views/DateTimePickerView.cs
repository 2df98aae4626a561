using System;
using System.Windows.Input;
using BriviRel.Core.Controls;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// A rounded box showing a date and a time; the user picks either through the phone's
    /// pickers. Each pick sets DateTime and runs DateSelectedCommand with the new value.
    /// </summary>
    public class DateTimePickerView : ContentView
    {
        public static readonly BindableProperty DateTimeProperty =
            BindableProperty.Create(nameof(DateTime), typeof(DateTime), typeof(DateTimePickerView), DateTime.Now, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((DateTimePickerView)bindable).ShowValue());

        public static readonly BindableProperty DateSelectedCommandProperty =
            BindableProperty.Create(nameof(DateSelectedCommand), typeof(ICommand), typeof(DateTimePickerView));

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(DateTimePickerView), 0f,
                propertyChanged: (bindable, oldValue, newValue) => ((DateTimePickerView)bindable).frame.CornerRadius = (float)newValue);

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(DateTimePickerView), Color.Default);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(DateTimePickerView), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((DateTimePickerView)bindable).frame.BorderColor = (Color)newValue);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(DateTimePickerView), -1d,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = (DateTimePickerView)bindable;
                    view.datePicker.FontSize = view.timePicker.FontSize = (double)newValue;
                });

        public static readonly BindableProperty PickerModeProperty =
            BindableProperty.Create(nameof(PickerMode), typeof(PickerMode), typeof(DateTimePickerView), PickerMode.Popup);

        public static readonly BindableProperty IconSizeProperty =
            BindableProperty.Create("IconSize", typeof(double), typeof(DateTimePickerView), -1d);

        private readonly Frame frame;
        private readonly DatePicker datePicker = new DatePicker { Format = "dd/MM/yyyy" };
        private readonly TimePicker timePicker = new TimePicker { Format = "HH:mm" };
        private bool showing;

        public DateTimePickerView()
        {
            datePicker.DateSelected += (sender, e) => Pick(e.NewDate.Date + DateTime.TimeOfDay);
            timePicker.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    Pick(DateTime.Date + timePicker.Time);
                }
            };
            frame = new Frame
            {
                Padding = new Thickness(10, 0),
                HasShadow = false,
                BackgroundColor = Color.White,
                Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { datePicker, timePicker } }
            };
            Content = frame;
            ShowValue();
        }

        public DateTime DateTime
        {
            get => (DateTime)GetValue(DateTimeProperty);
            set => SetValue(DateTimeProperty, value);
        }

        public ICommand DateSelectedCommand
        {
            get => (ICommand)GetValue(DateSelectedCommandProperty);
            set => SetValue(DateSelectedCommandProperty, value);
        }

        public float CornerRadius
        {
            get => (float)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public PickerMode PickerMode
        {
            get => (PickerMode)GetValue(PickerModeProperty);
            set => SetValue(PickerModeProperty, value);
        }

        private void ShowValue()
        {
            showing = true;
            datePicker.Date = DateTime.Date;
            timePicker.Time = DateTime.TimeOfDay;
            showing = false;
        }

        private void Pick(DateTime value)
        {
            if (showing || value == DateTime)
            {
                return;
            }
            DateTime = value;
            if (DateSelectedCommand?.CanExecute(value) == true)
            {
                DateSelectedCommand.Execute(value);
            }
        }
    }
}
