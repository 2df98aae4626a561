/*
 * Adds a 24-hour time picker beside the date picker inherited from DatePickerView, inside the
 * base's frame, so one value holds both date and time. A time the user picks is joined to the
 * current date and passed to Pick. ShowValue copies DateTime back into the time picker.
 * BorderColor and FontSize pass their new values straight to the frame and to both pickers.
 */
using System;
using BriviRel.Core.Controls;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// A rounded box showing a date and a time; the user picks either through the phone's
    /// pickers. Each pick sets DateTime and runs DateSelectedCommand with the new value.
    /// </summary>
    public class DateTimePickerView : DatePickerView
    {
        /// <summary>
        /// Only an assigned value reaches the frame, because the callback does not run for the
        /// Color.Default default, so the frame keeps its own border until BorderColor is set.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(DateTimePickerView), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((DateTimePickerView)bindable).frame.BorderColor = (Color)newValue);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(DateTimePickerView), -1d,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var view = (DateTimePickerView)bindable;
                    // One value sizes both pickers, so the date text and the time text always
                    // match.
                    view.datePicker.FontSize = view.timePicker.FontSize = (double)newValue;
                });

        public static readonly BindableProperty PickerModeProperty =
            BindableProperty.Create(nameof(PickerMode), typeof(PickerMode), typeof(DateTimePickerView), PickerMode.Popup);

        public static readonly BindableProperty IconSizeProperty =
            BindableProperty.Create("IconSize", typeof(double), typeof(DateTimePickerView), -1d);

        private readonly TimePicker timePicker = new TimePicker { Format = "HH:mm" };

        public DateTimePickerView()
        {
            timePicker.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
                {
                    // Keeps the day and replaces the time of day: a value at 08:15 with 17:30
                    // picked becomes the same day at 17:30.
                    Pick(DateTime.Date + timePicker.Time);
                }
            };
            frame.Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { datePicker, timePicker } };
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

        protected override void ShowValue()
        {
            base.ShowValue();
            showing = true;
            // Setting Time raises the handler above, which calls Pick; showing stays true for that
            // whole call and is false again after it.
            timePicker.Time = DateTime.TimeOfDay;
            showing = false;
        }
    }
}
