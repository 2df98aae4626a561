/*
 * Code-behind for a page that builds data-grid header and cell templates in code. Header labels
 * take translated text and the "WhiteColor" dynamic resource. Order-number cells bind to
 * "OrderNumber" and get their font size from a page resource, falling back to the application
 * resource.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class QCVN31SpeedReportPage : ContentPage
    {
        public QCVN31SpeedReportPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each read of this property builds a new DataTemplate, and its factory makes a fresh
        /// Label for each header it realizes.
        /// </summary>
        private DataTemplate SerialHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("PourFuelReport_Table_Serial"));

        private DataTemplate OrderNumberCellTemplate => new DataTemplate(CreateOrderNumberCell);

        private DataTemplate TimeHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("Distance_Label_Time"));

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
            // A dynamic resource lets the color follow later changes to "WhiteColor".
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private View CreateOrderNumberCell()
        {
            var label = new Label
            {
                FontSize = (double)FindResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is resolved against each row's data item.
            label.SetBinding(Label.TextProperty, "OrderNumber");

            var layout = new StackLayout();
            layout.Children.Add(label);
            return layout;
        }

        /// <summary>
        /// Page resources win over application resources. A key found in neither makes the
        /// application indexer throw.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
