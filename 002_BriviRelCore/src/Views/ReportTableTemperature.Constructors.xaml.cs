/*
 * Builds a temperature report table page. The parameterised constructor chains to the default one,
 * fills the view model `vm` with the title, `TxtDataTemplate`, the temperature flag, navigation
 * and the report rows, and reports any exception to App Center Analytics instead of rethrowing.
 * The header and end-address cell templates are built in code, and the headers share one label
 * factory.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Entities.ResponeEntity;
using Microsoft.AppCenter.Analytics;
using Prism.Navigation;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportTableTemperature : ContentPage
    {
        public ReportTableTemperature()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent before any of the vm assignments below.
        /// </summary>
        public ReportTableTemperature(INavigationService navigation, List<TemperatureVehicleResponse> data) : this()
        {
            try
            {
                // If vm is null, the next line throws,
                // and the catch below only records the failure, leaving the page without data.
                vm.Title = AppResources.ReportTemperature_Title_Table;
                vm.DataTemplate = TxtDataTemplate;
                vm.IsTemperature = true;
                vm.Navigation = navigation;
                vm.ListReports = data;
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("Load ReportTableTemperature_ : " + ex.Message + "StackTrace :" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Each read of this property returns a new DataTemplate, and its lambda runs again for
        /// every header or cell the grid creates.
        /// </summary>
        private DataTemplate EndAddressHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("ReportTemperature_Label_Grid_EndAddress"));

        private DataTemplate EndAddressCellTemplate => new DataTemplate(() =>
        {
            var label = new Label
            {
                FontSize = (double)FindResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The "EndAddress" path is resolved against each row's binding context at runtime, so
            // a wrong path shows empty text instead of throwing.
            label.SetBinding(Label.TextProperty, "EndAddress");
            var layout = new StackLayout();
            layout.Children.Add(label);
            return layout;
        });

        private DataTemplate TemperatureHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("ReportTemperature_Label_Chart_Temperature"));

        private static Label CreateHeaderLabel(string textKey)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = textKey }).ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource keeps the colour linked to "WhiteColor", so replacing that
            // resource recolours existing headers, unlike the fixed Text.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }
    }
}
