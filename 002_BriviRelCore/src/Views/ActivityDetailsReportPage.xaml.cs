/*
 * Hosts a XAML-compiled page and supplies static factories for grid column templates: two header
 * templates that show bold, centred, translated text in a dynamically bound color, and a cell
 * template that shows each row's order number centred inside a stack layout.
 */
using PanCardView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Utilities;
using BriviRel.Service;
using BriviRel.Core.Helpers;
using Prism.Navigation;
using Syncfusion.SfDataGrid.XForms;
using BriviRel.Entities;
using System.Net.Mail;
using Syncfusion.XForms.PopupLayout;
using Syncfusion.SfBusyIndicator.XForms;
using FFImageLoading.Forms;
using Syncfusion.XlsIO;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityDetailsReportPage : ContentPage
    {
        public ActivityDetailsReportPage()
        {
            InitializeComponent();
        }

        private static DataTemplate CreateSerialHeaderTemplate()
        {
            // The lambda runs each time the template is instantiated, so every header gets its own
            // new label.
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_Serial"));
        }

        private static DataTemplate CreateOrderNumberCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The font size is applied only when an application exists and defines the key;
                // otherwise the label keeps its default size, and the cast fails if the resource
                // is not a double.
                if (Application.Current != null && Application.Current.Resources.TryGetValue("FontSize10", out var fontSize))
                {
                    label.FontSize = (double)fontSize;
                }
                // The path is resolved against each row's binding context, so each cell shows that
                // row's OrderNumber.
                label.SetBinding(Label.TextProperty, "OrderNumber");

                var layout = new StackLayout();
                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateCurrentTimeHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("DetailsReport_Table_CurrentTime"));
        }

        private static Label CreateHeaderLabel(string resourceKey)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var translate = new TranslateResourceExtension { Text = resourceKey };
            // The markup extension is called directly with a null service provider, and its result
            // is cast to the label text.
            label.Text = (string)((IMarkupExtension)translate).ProvideValue(null);
            // A dynamic resource lets the text color follow later changes to the "WhiteColor"
            // entry.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }
    }
}
