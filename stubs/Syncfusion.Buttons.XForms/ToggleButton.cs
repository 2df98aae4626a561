// Stand-in for Syncfusion.Buttons.XForms (not served by any registry here): ToggleButton, a
// Xamarin.Forms Button whose IsChecked (true, false or null for indeterminate) flips on click and
// raises StateChanged whenever it changes.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class ToggleButton : Button
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(ToggleButton), false,
                BindingMode.TwoWay, propertyChanged: OnIsCheckedChanged);

        public static readonly BindableProperty CheckedColorProperty =
            BindableProperty.Create(nameof(CheckedColor), typeof(Color), typeof(ToggleButton), Color.Default);

        public static readonly BindableProperty UncheckedColorProperty =
            BindableProperty.Create(nameof(UncheckedColor), typeof(Color), typeof(ToggleButton), Color.Default);

        public static readonly BindableProperty ControlSizeProperty =
            BindableProperty.Create(nameof(ControlSize), typeof(double), typeof(ToggleButton), -1d);

        public ToggleButton()
        {
            Clicked += (sender, e) => OnClickedToggle();
        }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public bool? IsChecked
        {
            get { return (bool?)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public Color CheckedColor
        {
            get { return (Color)GetValue(CheckedColorProperty); }
            set { SetValue(CheckedColorProperty, value); }
        }

        public Color UncheckedColor
        {
            get { return (Color)GetValue(UncheckedColorProperty); }
            set { SetValue(UncheckedColorProperty, value); }
        }

        public double ControlSize
        {
            get { return (double)GetValue(ControlSizeProperty); }
            set { SetValue(ControlSizeProperty, value); }
        }

        // A click turns an unchecked or indeterminate button on, and a checked one off.
        protected virtual void OnClickedToggle()
        {
            IsChecked = IsChecked != true;
        }

        private static void OnIsCheckedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var button = (ToggleButton)bindable;
            var state = (bool?)newValue;
            button.StateChanged?.Invoke(button, new StateChangedEventArgs(state));
        }
    }

    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(bool? isChecked)
        {
            IsChecked = isChecked;
        }

        public bool? IsChecked { get; }

        public bool? NewValue
        {
            get { return IsChecked; }
        }
    }
}
