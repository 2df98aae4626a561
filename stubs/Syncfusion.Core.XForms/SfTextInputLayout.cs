// Stand-in for Syncfusion.Core.XForms (not served by any registry here): SfTextInputLayout, a
// ContentView that places its leading view, input view and trailing view in one row (so they sit in
// the visual tree and inherit the binding context) and holds hint, error and colour settings as
// bindable values; nothing is drawn.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType
    {
        Filled,
        Outlined
    }

    /// <summary>
    /// Only Inside exists in this stub, and ArrangeViews reads neither LeadingViewPosition nor
    /// TrailingViewPosition. The library's enum also has Outside, which places a leading or
    /// trailing view beyond the container's border.
    /// </summary>
    public enum ViewPosition
    {
        Inside
    }

    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty InputViewProperty =
            BindableProperty.Create(nameof(InputView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: OnViewsChanged);

        public static readonly BindableProperty LeadingViewProperty =
            BindableProperty.Create(nameof(LeadingView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: OnViewsChanged);

        public static readonly BindableProperty TrailingViewProperty =
            BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(SfTextInputLayout), null,
                propertyChanged: OnViewsChanged);

        public static readonly BindableProperty LeadingViewPositionProperty =
            BindableProperty.Create(nameof(LeadingViewPosition), typeof(ViewPosition), typeof(SfTextInputLayout), ViewPosition.Inside);

        public static readonly BindableProperty TrailingViewPositionProperty =
            BindableProperty.Create(nameof(TrailingViewPosition), typeof(ViewPosition), typeof(SfTextInputLayout), ViewPosition.Inside);

        public static readonly BindableProperty ContainerTypeProperty =
            BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

        public static readonly BindableProperty ContainerBackgroundColorProperty =
            BindableProperty.Create(nameof(ContainerBackgroundColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), null);

        public static readonly BindableProperty IsHintAlwaysFloatedProperty =
            BindableProperty.Create(nameof(IsHintAlwaysFloated), typeof(bool), typeof(SfTextInputLayout), false);

        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(SfTextInputLayout), null);

        public static readonly BindableProperty HasErrorProperty =
            BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false);

        public static readonly BindableProperty ErrorColorProperty =
            BindableProperty.Create(nameof(ErrorColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public static readonly BindableProperty ShowHelperTextProperty =
            BindableProperty.Create(nameof(ShowHelperText), typeof(bool), typeof(SfTextInputLayout), true);

        public static readonly BindableProperty FocusedColorProperty =
            BindableProperty.Create(nameof(FocusedColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public static readonly BindableProperty UnfocusedColorProperty =
            BindableProperty.Create(nameof(UnfocusedColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public static readonly BindableProperty FocusedStrokeWidthProperty =
            BindableProperty.Create(nameof(FocusedStrokeWidth), typeof(double), typeof(SfTextInputLayout), 2d);

        public static readonly BindableProperty UnfocusedStrokeWidthProperty =
            BindableProperty.Create(nameof(UnfocusedStrokeWidth), typeof(double), typeof(SfTextInputLayout), 1d);

        public static readonly BindableProperty OutlineCornerRadiusProperty =
            BindableProperty.Create(nameof(OutlineCornerRadius), typeof(double), typeof(SfTextInputLayout), 0d);

        /// <summary>
        /// This flag is only stored: ArrangeViews adds no visibility button to the row. The library
        /// shows such a button, which switches a password Entry between hidden and shown text.
        /// </summary>
        public static readonly BindableProperty EnablePasswordVisibilityToggleProperty =
            BindableProperty.Create(nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(SfTextInputLayout), false);

        public View InputView
        {
            get { return (View)GetValue(InputViewProperty); }
            set { SetValue(InputViewProperty, value); }
        }

        public View LeadingView
        {
            get { return (View)GetValue(LeadingViewProperty); }
            set { SetValue(LeadingViewProperty, value); }
        }

        public View TrailingView
        {
            get { return (View)GetValue(TrailingViewProperty); }
            set { SetValue(TrailingViewProperty, value); }
        }

        public ViewPosition LeadingViewPosition
        {
            get { return (ViewPosition)GetValue(LeadingViewPositionProperty); }
            set { SetValue(LeadingViewPositionProperty, value); }
        }

        public ViewPosition TrailingViewPosition
        {
            get { return (ViewPosition)GetValue(TrailingViewPositionProperty); }
            set { SetValue(TrailingViewPositionProperty, value); }
        }

        public ContainerType ContainerType
        {
            get { return (ContainerType)GetValue(ContainerTypeProperty); }
            set { SetValue(ContainerTypeProperty, value); }
        }

        public Color ContainerBackgroundColor
        {
            get { return (Color)GetValue(ContainerBackgroundColorProperty); }
            set { SetValue(ContainerBackgroundColorProperty, value); }
        }

        public string Hint
        {
            get { return (string)GetValue(HintProperty); }
            set { SetValue(HintProperty, value); }
        }

        public bool IsHintAlwaysFloated
        {
            get { return (bool)GetValue(IsHintAlwaysFloatedProperty); }
            set { SetValue(IsHintAlwaysFloatedProperty, value); }
        }

        public string ErrorText
        {
            get { return (string)GetValue(ErrorTextProperty); }
            set { SetValue(ErrorTextProperty, value); }
        }

        public bool HasError
        {
            get { return (bool)GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }

        public Color ErrorColor
        {
            get { return (Color)GetValue(ErrorColorProperty); }
            set { SetValue(ErrorColorProperty, value); }
        }

        public bool ShowHelperText
        {
            get { return (bool)GetValue(ShowHelperTextProperty); }
            set { SetValue(ShowHelperTextProperty, value); }
        }

        public Color FocusedColor
        {
            get { return (Color)GetValue(FocusedColorProperty); }
            set { SetValue(FocusedColorProperty, value); }
        }

        public Color UnfocusedColor
        {
            get { return (Color)GetValue(UnfocusedColorProperty); }
            set { SetValue(UnfocusedColorProperty, value); }
        }

        public double FocusedStrokeWidth
        {
            get { return (double)GetValue(FocusedStrokeWidthProperty); }
            set { SetValue(FocusedStrokeWidthProperty, value); }
        }

        public double UnfocusedStrokeWidth
        {
            get { return (double)GetValue(UnfocusedStrokeWidthProperty); }
            set { SetValue(UnfocusedStrokeWidthProperty, value); }
        }

        public double OutlineCornerRadius
        {
            get { return (double)GetValue(OutlineCornerRadiusProperty); }
            set { SetValue(OutlineCornerRadiusProperty, value); }
        }

        public bool EnablePasswordVisibilityToggle
        {
            get { return (bool)GetValue(EnablePasswordVisibilityToggleProperty); }
            set { SetValue(EnablePasswordVisibilityToggleProperty, value); }
        }

        private static void OnViewsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfTextInputLayout)bindable).ArrangeViews();
        }

        // Leading view, input view (taking the remaining width) and trailing view in one row.
        private void ArrangeViews()
        {
            var row = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Detach(LeadingView);
            Detach(InputView);
            Detach(TrailingView);
            if (LeadingView != null)
            {
                row.Children.Add(LeadingView, 0, 0);
            }
            if (InputView != null)
            {
                row.Children.Add(InputView, 1, 0);
            }
            if (TrailingView != null)
            {
                row.Children.Add(TrailingView, 2, 0);
            }
            Content = row;
        }

        private static void Detach(View view)
        {
            if (view != null && view.Parent is Grid oldRow)
            {
                oldRow.Children.Remove(view);
            }
        }
    }
}
