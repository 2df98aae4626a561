using Syncfusion.SfDataGrid.XForms;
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

        private DataTemplate CreateSummaryNormsOfGasolineTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var label = new Label();
                // The unboxing cast throws if the key is missing, because FindResource then
                // returns null.
                label.FontSize = (double)FindResource("FontSize10");
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.LineBreakMode = LineBreakMode.NoWrap;
                // Binding to "." hands the converter the whole row object. The grid is looked up
                // each time a cell is built and passed as the parameter, so it is null if no
                // element named "dataGrid" exists.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryNormsOfGasonlineConverter"),
                    converterParameter: FindByName("dataGrid")));
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;

                layout.Children.Add(label);
                return layout;
            });
        }

        /// <summary>
        /// Page resources win over application resources with the same key. Returns null when
        /// neither has the key.
        /// </summary>
        private object FindResource(string key)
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
