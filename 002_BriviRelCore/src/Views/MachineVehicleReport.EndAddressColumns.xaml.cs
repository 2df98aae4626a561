/*
 * Sets up the machine report page's data grid and builds the header and cell templates for an
 * end-address column. The constructor applies the shared theme and a custom cell style. Each
 * template factory creates a fresh Label every time the grid asks for a view, so no control is
 * shared between cells.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XlsIO;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MachineVehicleReport : ContentPage
    {
        public MachineVehicleReport()
        {
            InitializeComponent();
            // The theme is applied only when a main theme is configured; the cell style on the
            // next line is set either way.
            if(GlobalSettings.MainTheme != null)
                gridControl.Theme = GlobalSettings.MainTheme.DataGridStyle;
            gridControl.GridStyle = new MasterMachineReportCellStyle();
        }

        private DataTemplate CreateEndAddressHeaderTemplate()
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
                var translate = new TranslateResourceExtension { Text = "ReportMachine_Label_Grid_EndAddress" };
                // Calls the translation markup extension directly from code, with a null service
                // provider, to get the localized header text.
                label.Text = (string)((IMarkupExtension)translate).ProvideValue(null);
                // A dynamic resource lets the header color follow later changes to "WhiteColor".
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateEndAddressCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding resolves against each row's own data, so row items need an
                // EndAddress property or the cell stays blank.
                label.SetBinding(Label.TextProperty, "EndAddress");
                var layout = new StackLayout();
                layout.Children.Add(label);
                return layout;
            });
        }
    }
}
