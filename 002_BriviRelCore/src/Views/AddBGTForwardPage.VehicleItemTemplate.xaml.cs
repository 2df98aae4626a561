/*
 * Builds a list item template that shows each bound item as a Syncfusion checkbox, checked from
 * the item's IsVisible and labelled with its PrivateCode.
 */
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class AddBGTForwardPage : ContentPage
    {
        private DataTemplate CreateVehicleItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // InputTransparent makes taps pass through to the list row instead of toggling the
                // box itself.
                var checkBox = new SfCheckBox
                {
                    CornerRadius = 5d,
                    InputTransparent = true,
                    LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap
                };
                // A dynamic resource lets a theme change to PrimaryColor restyle existing rows.
                checkBox.SetDynamicResource(ToggleButton.CheckedColorProperty, "PrimaryColor");
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, "IsVisible");
                checkBox.SetBinding(ToggleButton.TextProperty, "PrivateCode");
                return checkBox;
            });
        }
    }
}
