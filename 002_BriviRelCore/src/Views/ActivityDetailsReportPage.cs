/*
 * Builds the data templates for one report table's columns. The two cell templates bind a centred
 * Label to a row's PrivateCode or ConstantNorms value, and the header template shows a bold
 * translated caption. Each factory runs once for every cell it creates, so every cell gets its own
 * Label. Font sizes come from GetDoubleResource, which looks in the page's resources before the
 * application's.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private DataTemplate PrivateCodeCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = GetDoubleResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against each row's BindingContext.
                label.SetBinding(Label.TextProperty, new Binding("PrivateCode"));
                SetCenterAlignment(label);
                return label;
            });
        }

        private DataTemplate QuotaFuelHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = new TranslateResourceExtension { Text = "DetailsReport_Table_QuotaFuel" }.ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // A dynamic resource lets the colour follow any later replacement of WhiteColor.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                SetCenterAlignment(label);
                return label;
            });
        }

        private DataTemplate ConstantNormsCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = GetDoubleResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The format keeps at most two decimals, so 3.456 shows as 3.46 and 2.0 shows as
                // 2.
                label.SetBinding(Label.TextProperty, new Binding("ConstantNorms", stringFormat: "{0:0.##}"));
                SetCenterAlignment(label);
                return label;
            });
        }

        /// <summary>
        /// This is the only place the header gets centred text, since its initializer sets no text
        /// alignment.
        /// </summary>
        private static void SetCenterAlignment(Label label)
        {
#pragma warning disable 618
            label.SetValue(Label.XAlignProperty, TextAlignment.Center);
            label.SetValue(Label.YAlignProperty, TextAlignment.Center);
#pragma warning restore 618
        }

        private double GetDoubleResource(string key)
        {
            // If the key is in neither dictionary, the application lookup throws, and a non-double
            // value makes the cast throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (double)value;
            }
            return (double)Application.Current.Resources[key];
        }
    }
}
