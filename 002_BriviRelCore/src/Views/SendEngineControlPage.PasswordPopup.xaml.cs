/*
 * Builds the engine control page's password popup in code and returns it: a grid holding a
 * translated label and a password entry, plus a translated warning label. The grid is shown or
 * hidden by the PasswordPopup binding, and the warning label by WarningPopup. Both paths, and the
 * entry's Password binding, resolve against whatever binding context the returned layout inherits.
 */
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BriviRel.Core.Behaviors;
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;

namespace BriviRel.Core.Views
{
    public partial class SendEngineControlPage : ContentPage
    {

        private static string Translate(string key)
        {
            var extension = new TranslateResourceExtension { Text = key };
            // Runs the markup extension directly, outside XAML, with no service provider, and
            // casts its result to string.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        private static object LoadPasswordPopupTemplate()
        {
            var root = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var passwordGrid = new Grid
            {
                Padding = new Thickness(10, 0, 10, 0)
            };
            // The grid's visibility follows the PasswordPopup value of the inherited binding
            // context.
            passwordGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("PasswordPopup"));
            passwordGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Two auto-height rows: the label goes in row 0 and the input stack in row 1.
            passwordGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            passwordGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var passwordLabel = new Label
            {
                Text = Translate("SendEngineControl_Popup_Label_Password")
            };
            Grid.SetRow(passwordLabel, 0);
            Grid.SetColumn(passwordLabel, 0);
            passwordGrid.Children.Add(passwordLabel);

            var inputStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(inputStack, 1);
            Grid.SetColumn(inputStack, 0);

            var inputLayout = new SfTextInputLayout
            {
                Margin = new Thickness(0),
                ContainerType = ContainerType.Filled,
                EnablePasswordVisibilityToggle = true,
                FocusedStrokeWidth = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LeadingViewPosition = ViewPosition.Inside,
                ShowHelperText = false,
                VerticalOptions = LayoutOptions.Start,
                LeadingView = new Image { Source = ImageSource.FromFile("ic_pass.png") }
            };
            // A dynamic resource rather than a fixed color, so the focus color follows later
            // changes to PrimaryColor.
            inputLayout.SetDynamicResource(SfTextInputLayout.FocusedColorProperty, "PrimaryColor");

            var passwordEntry = new Entry
            {
                IsPassword = true,
                MaxLength = 250,
                Placeholder = Translate("SendEngineControl_Popup_Placeholder_Password")
            };
            passwordEntry.SetDynamicResource(Entry.PlaceholderColorProperty, "TextPlaceHolderColor");
            // Entry.Text binds two-way by default, so what the user types is written back to
            // Password.
            passwordEntry.SetBinding(Entry.TextProperty, new Binding("Password"));
            passwordEntry.Behaviors.Add(new EntryPreventSpaceBehavior());

            // The text input layout wraps the entry and adds the filled container, the leading
            // icon and the visibility toggle.
            inputLayout.InputView = passwordEntry;
            inputStack.Children.Add(inputLayout);
            passwordGrid.Children.Add(inputStack);
            root.Children.Add(passwordGrid);

            var warningLabel = new Label
            {
                Margin = new Thickness(10),
                Text = Translate("SendEngineControl_Label_Warning")
            };
            warningLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("WarningPopup"));
            // No AbsoluteLayout bounds are set, so this label sits at the default position, the
            // same origin as the password grid.
            root.Children.Add(warningLabel);

            return root;
        }
    }
}
