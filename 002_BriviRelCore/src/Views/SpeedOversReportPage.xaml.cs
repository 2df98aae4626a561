/*
 * Builds the speed-overs report table's column templates in code. Header templates make bold,
 * centered, translated labels. The order-number cell template makes a centered label bound to each
 * row's OrderNumber. The cell font size is looked up in the page's resources first, then in the
 * application's.
 */
using BriviRel.Core.Helpers;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SpeedOversReportPage : ContentPage
    {
        private DataTemplate CreateSerialHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("SpeedOversReport_Table_Serial"));
        }

        private DataTemplate CreateOrderNumberCellTemplate()
        {
            // The factory runs once per instantiated cell, so every row gets its own label and
            // layout instead of sharing one.
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindStaticResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against the row item that becomes the cell's
                // BindingContext.
                label.SetBinding(Label.TextProperty, "OrderNumber");

                var layout = new StackLayout();
                layout.Children.Add(label);
                return layout;
            });
        }

        private DataTemplate CreateVehiclePlateHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("SpeedOversReport_Table_DetailVehiclePlate"));
        }

        private static Label CreateHeaderLabel(string textKey)
        {
            // ProvideValue is called directly with a null service provider, so the translated
            // string is read once and stored as fixed text.
            IMarkupExtension translation = new TranslateResourceExtension { Text = textKey };

            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = translation.ProvideValue(null) as string,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Unlike the fixed text, the color is a dynamic resource, so later changes to
            // WhiteColor reach existing headers.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        /// <summary>
        /// Page resources win over application resources for the same key; null comes back when
        /// neither dictionary holds it.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
