// Stand-in for Syncfusion.SfNumericTextBox.XForms (not served by any registry here): SfNumericTextBox,
// an Entry whose typed text is parsed into Value (rounded to MaximumNumberDecimalDigits and kept
// within Minimum/Maximum) and whose Text shows Value; ValueChanged is raised when Value changes.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.SfNumericTextBox.XForms
{
    public class SfNumericTextBox : Entry
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(object), typeof(SfNumericTextBox), null, BindingMode.TwoWay,
                propertyChanged: OnValueChanged);

        // Minimum and Maximum accept numbers or numeric strings (the app passes "0" and "100000000").
        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(object), typeof(SfNumericTextBox), null);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(object), typeof(SfNumericTextBox), null);

        public static readonly BindableProperty MaximumNumberDecimalDigitsProperty =
            BindableProperty.Create(nameof(MaximumNumberDecimalDigits), typeof(int), typeof(SfNumericTextBox), 2);

        public static readonly BindableProperty TextAlignmentProperty =
            BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(SfNumericTextBox), TextAlignment.Start,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((SfNumericTextBox)bindable).HorizontalTextAlignment = (TextAlignment)newValue);

        private bool updatingText;

        public SfNumericTextBox()
        {
            Keyboard = Keyboard.Numeric;
            TextChanged += OnTextChanged;
        }

        public event EventHandler<ValueEventArgs> ValueChanged;

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public object Minimum
        {
            get { return GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public object Maximum
        {
            get { return GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int MaximumNumberDecimalDigits
        {
            get { return (int)GetValue(MaximumNumberDecimalDigitsProperty); }
            set { SetValue(MaximumNumberDecimalDigitsProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        // Typed text updates Value without the text being rewritten while the user types.
        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (updatingText)
            {
                return;
            }
            double number;
            object parsed;
            if (string.IsNullOrWhiteSpace(e.NewTextValue))
            {
                parsed = null;
            }
            else if (TryToDouble(e.NewTextValue, out number))
            {
                // Here Value follows every keystroke that parses. Syncfusion's default
                // ValueChangeMode updates Value only when the box loses focus.
                parsed = Limit(number);
            }
            else
            {
                return;
            }
            updatingText = true;
            try
            {
                Value = parsed;
            }
            finally
            {
                updatingText = false;
            }
        }

        // A Value set from code or a binding is shown as text.
        private static void OnValueChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var box = (SfNumericTextBox)bindable;
            if (!box.updatingText)
            {
                box.updatingText = true;
                try
                {
                    double number;
                    box.Text = TryToDouble(newValue, out number)
                        ? number.ToString("F" + Math.Max(0, box.MaximumNumberDecimalDigits), CultureInfo.CurrentCulture)
                        : null;
                }
                finally
                {
                    box.updatingText = false;
                }
            }
            box.ValueChanged?.Invoke(box, new ValueEventArgs(newValue));
        }

        private double Limit(double number)
        {
            number = Math.Round(number, Math.Max(0, Math.Min(15, MaximumNumberDecimalDigits)));
            double bound;
            if (TryToDouble(Minimum, out bound) && number < bound)
            {
                number = bound;
            }
            if (TryToDouble(Maximum, out bound) && number > bound)
            {
                number = bound;
            }
            return number;
        }

        private static bool TryToDouble(object value, out double number)
        {
            number = 0;
            if (value == null)
            {
                return false;
            }
            if (value is string text)
            {
                return double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out number)
                    || double.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number);
            }
            if (value is IConvertible)
            {
                try
                {
                    number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            return false;
        }
    }

    public class ValueEventArgs : EventArgs
    {
        public ValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
