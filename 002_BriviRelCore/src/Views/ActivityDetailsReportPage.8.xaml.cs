using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.SfDataGrid;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private DataTemplate CreateVehicleTypeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_VehicleType"));
        }

        private DataTemplate CreateVehicleTypeCellTemplate()
        {
            // Runs for every row cell, so each gets its own Label.
            return new DataTemplate(() =>
            {
                // Throws if "FontSize10" is missing or not a double. Read once per label.
                var label = new Label
                {
                    FontSize = (double)Application.Current.Resources["FontSize10"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "NameType");
                return label;
            });
        }

        private DataTemplate CreateVehiclePlateHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_VehiclePlate"));
        }

        private static Label CreateHeaderLabel(string textKey)
        {
            // The caption is looked up once, by calling the translation extension directly, and
            // stored as plain text rather than bound.
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = textKey }).ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource, so the colour follows later changes to "WhiteColor"; the caption
            // does not.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }
    }
}
