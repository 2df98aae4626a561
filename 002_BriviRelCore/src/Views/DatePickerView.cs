/*
 * Shows a date in a rounded white frame around a platform date picker and keeps it in step with
 * the bindable DateTime. ShowValue copies any change to DateTime, from code or a binding, into the
 * picker. A pick by the user comes back through Pick, which writes DateTime and runs
 * DateSelectedCommand. The showing flag keeps the picker's echo of a change made in code from
 * being taken as a pick.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// A rounded box showing a date that the user picks through the phone's date picker. A pick
    /// sets DateTime (keeping its time of day) and runs DateSelectedCommand with the new value.
    /// </summary>
    public class DatePickerView : ContentView
    {
        /// <summary>
        /// The default DateTime.Now is read once, when the type is initialized, so every unbound
        /// view starts at that same moment. TwoWay sends picks back to the bound source.
        /// </summary>
        public static readonly BindableProperty DateTimeProperty =
            BindableProperty.Create(nameof(DateTime), typeof(DateTime), typeof(DatePickerView), DateTime.Now, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((DatePickerView)bindable).ShowValue());

        public static readonly BindableProperty DateSelectedCommandProperty =
            BindableProperty.Create(nameof(DateSelectedCommand), typeof(ICommand), typeof(DatePickerView));

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(DatePickerView), 0f,
                propertyChanged: (bindable, oldValue, newValue) => ((DatePickerView)bindable).frame.CornerRadius = (float)newValue);

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(DatePickerView), Color.Default);

        protected readonly Frame frame;
        protected readonly DatePicker datePicker = new DatePicker { Format = "dd/MM/yyyy" };
        protected bool showing;

        public DatePickerView()
        {
            // Only the day comes from the picker and the time of day already held is kept, so
            // 14:30 stays 14:30 on the new day.
            datePicker.DateSelected += (sender, e) => Pick(e.NewDate.Date + DateTime.TimeOfDay);
            frame = new Frame { Padding = new Thickness(10, 0), HasShadow = false, BackgroundColor = Color.White, Content = datePicker };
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

        protected virtual void ShowValue()
        {
            // While showing is set, Pick ignores any DateSelected that this assignment raises.
            showing = true;
            datePicker.Date = DateTime.Date;
            showing = false;
        }

        protected void Pick(DateTime value)
        {
            // Skips the echo from ShowValue and a pick of the value already held, so the command
            // runs only on a real change.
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
