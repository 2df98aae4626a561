using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StopParkingVehicleReportPage : ContentPage
    {
        public StopParkingVehicleReportPage() => InitializeComponent();

        private DataTemplate CreatePhoneCellTemplate() => new DataTemplate(() => CreateCellLabel("Phone"));

        private DataTemplate CreateStopLocationHeaderTemplate() => new DataTemplate(() => CreateHeaderLabel("StopParkingReport_Table_StopLocation"));

        private DataTemplate CreateAddressCellTemplate() => new DataTemplate(() => CreateCellLabel("Address"));

        private Label CreateCellLabel(string path)
        {
            var label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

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
            // A dynamic resource, so the header colour updates if "WhiteColor" is replaced at run
            // time.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        /// <summary>
        /// Looks in this page's resources first, then the application's, so a page-level key
        /// overrides an app-wide one; returns null when neither has it.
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
