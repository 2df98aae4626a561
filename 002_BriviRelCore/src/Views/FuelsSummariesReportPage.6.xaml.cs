using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelsSummariesReportPage : ContentPage
    {
        public FuelsSummariesReportPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreatePourCountSummaryTemplate()
        {
            // The factory runs each time a summary cell is created, repeating both resource
            // lookups.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };

                // Binds to the whole summary context and passes the grid as the parameter, so the
                // converter can count fill-ups from the grid's data.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryPourCountConverter"),
                    converterParameter: dataGrid));

                layout.Children.Add(label);
                return layout;
            });
        }

        /// <summary>
        /// Looks up the page's own resources first, so a page-level key overrides an app-wide key
        /// of the same name.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // Returns null when neither dictionary has the key, so the cast to double in the label
            // setup then throws.
            return null;
        }
    }
}
