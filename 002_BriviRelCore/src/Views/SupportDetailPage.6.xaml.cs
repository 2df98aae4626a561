using System;

using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportDetailPage : ContentPage
    {
        public SupportDetailPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateReasonItemTemplate()
        {
            // The factory runs once per created row, so each row gets its own gesture, check box
            // and span.
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The source is the page, so the command comes from the page's BindingContext
                // rather than from the row item, which has no such command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectAnswerCommand", source: this));
                // "." passes the row's own item as the command parameter, so the command learns
                // which reason was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                itemLayout.GestureRecognizers.Add(tapGesture);

                // InputTransparent lets taps reach the row gesture, so the box never toggles
                // itself and shows only the bound IsSelected value.
                var checkBox = new SfCheckBox
                {
                    CheckedColor = GetPrimaryColor(),
                    CornerRadius = 0,
                    InputTransparent = true,
                    Scale = 0.8
                };
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, "IsSelected");
                checkBox.SetBinding(VisualElement.IsEnabledProperty, "IsEnabled");
                itemLayout.Children.Add(checkBox);

                var textLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var reasonSpan = new Span();
                reasonSpan.SetBinding(Span.TextProperty, "ReasonName");

                var reasonLabel = new Label
                {
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FormattedText = new FormattedString { Spans = { reasonSpan } }
                };
                textLayout.Children.Add(reasonLabel);
                itemLayout.Children.Add(textLayout);

                return itemLayout;
            });
        }

        private Color GetPrimaryColor()
        {
            // Page resources take precedence over application resources; a missing key in both
            // throws, and a non-Color value fails the cast.
            if (Resources != null && Resources.TryGetValue("PrimaryColor", out var pageColor))
            {
                return (Color)pageColor;
            }
            return (Color)Application.Current.Resources["PrimaryColor"];
        }
    }
}
