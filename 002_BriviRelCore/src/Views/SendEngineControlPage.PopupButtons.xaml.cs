/*
 * Builds the button row for the page's popup as a DataTemplate, where each instantiation creates a
 * horizontal layout of three buttons whose visibility and commands are bound by path to the
 * layout's binding context. The warning button runs CloseCommand and shows when WarningPopup is
 * true, while the close and password buttons show when PasswordPopup is true and run CloseCommand
 * and SendCommand. Font sizes come from GetFontSize, which prefers page resources over application
 * resources.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SendEngineControlPage : ContentPage
    {
        private DataTemplate CreateButtonsTemplate()
        {
            // The factory runs on every instantiation of the template, so each popup gets fresh
            // buttons, and the font size lookups repeat each time.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Padding = new Thickness(10, 0, 10, 10),
                    Orientation = StackOrientation.Horizontal
                };

                var warningButton = new Button
                {
                    CornerRadius = 5,
                    FontSize = GetFontSize("FontSize13"),
                    HeightRequest = 35,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = Translate("SendEngineControl_Button_Warning"),
                    VerticalOptions = LayoutOptions.Center
                };
                // These paths resolve against whatever binding context the created layout
                // inherits, so the warning button closes the popup the same way the close button
                // does.
                warningButton.SetBinding(Button.CommandProperty, "CloseCommand");
                warningButton.SetBinding(VisualElement.IsVisibleProperty, "WarningPopup");
                layout.Children.Add(warningButton);

                var closeButton = new Button
                {
                    BorderWidth = 1,
                    CornerRadius = 5,
                    FontSize = GetFontSize("FontSize13"),
                    HeightRequest = 35,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = Translate("SendEngineControl_Button_Close"),
                    VerticalOptions = LayoutOptions.Center
                };
                // Dynamic resources keep following later changes to these colour keys, unlike the
                // font size, which is read once when the button is created.
                closeButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
                closeButton.SetDynamicResource(Button.BorderColorProperty, "PrimaryColor");
                closeButton.SetDynamicResource(Button.TextColorProperty, "PrimaryColor");
                closeButton.SetBinding(Button.CommandProperty, "CloseCommand");
                closeButton.SetBinding(VisualElement.IsVisibleProperty, "PasswordPopup");
                layout.Children.Add(closeButton);

                var passwordButton = new Button
                {
                    CornerRadius = 5,
                    FontSize = GetFontSize("FontSize13"),
                    HeightRequest = 35,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = Translate("SendEngineControl_Button_Password"),
                    VerticalOptions = LayoutOptions.Center
                };
                passwordButton.SetBinding(Button.CommandProperty, "SendCommand");
                passwordButton.SetBinding(VisualElement.IsVisibleProperty, "PasswordPopup");
                layout.Children.Add(passwordButton);

                return layout;
            });
        }

        private double GetFontSize(string key)
        {
            // Page-level resources win over application-wide ones that have the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // This is an unboxing cast, so a stored value that is not a double, such as an
                // int, throws InvalidCastException.
                return (double)value;
            }
            return (double)Application.Current.Resources[key];
        }
    }
}
