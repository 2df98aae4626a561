/*
 * Supplies data templates for fuel norm columns: two value-cell templates bind a named property
 * and show it with up to two decimals, and a header template shows a bold translated caption. A
 * helper reads resources from the page first and then from the application.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Microsoft.AppCenter.Analytics;
using Prism.Services;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class FuelsSummariesTotalReportPage : ContentPage
    {
        public FuelsSummariesTotalReportPage()
        {
            // Loads the XAML, including any page-level Resources that GetResourceValue checks
            // first.
            InitializeComponent();
        }

        private DataTemplate CreateSumNormsOfGasonlineCellTemplate()
        {
            return CreateFuelValueCellTemplate("SumNormsOfGasonline");
        }

        private DataTemplate CreateSumRealNormsOfGasonlineCellTemplate()
        {
            return CreateFuelValueCellTemplate("SumRealNormsOfGasonline");
        }

        private DataTemplate CreateQuotaRealityHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // ProvideValue is called once, with no service provider, so the caption is fixed
                // when the label is created and is not bound.
                label.Text = new TranslateResourceExtension { Text = "FuelsSummariesReport_Table_QuotaReality" }.ProvideValue(null);
                // Unlike the text, the colour is a dynamic resource and follows later changes to
                // "WhiteColor".
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateFuelValueCellTemplate(string path)
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = GetResourceValue<double>("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The "0.##" format trims trailing zeros, so 12.345 shows as "12.35" and 12.0 as
                // "12".
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: "{0:0.##}"));
                return label;
            });
        }

        /// <summary>
        /// A page resource wins over an application resource with the same key. If the key is in
        /// neither, the application indexer throws. A stored value of another type makes the cast
        /// fail.
        /// </summary>
        private T GetResourceValue<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }
    }
}
