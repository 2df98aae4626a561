/*
 * Builds DataTemplates for a serial-number header, row-number cells and a start-address header,
 * and reads typed styling values from resources. Both header templates pass a resource key to
 * CreateHeaderLabel. The row-number template builds a centered label bound to RowNumber inside a
 * StackLayout. GetResourceValue checks the page's own resources before the application's.
 */
using BriviRel.Core.Helpers;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms;
using Syncfusion.Data;
using Syncfusion.Data.Extensions;
using static Xamarin.Forms.DataTemplate;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : ContentPage
    {
        private DataTemplate CreateSerialHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ReportBusiness_Header_TitleSerial"));
        }

        private DataTemplate CreateRowNumberCellTemplate()
        {
            // The factory runs each time the template is instantiated, so every cell gets its own
            // label and layout.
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
                // The path is resolved against each cell's binding context, so every row shows its
                // own RowNumber.
                label.SetBinding(Label.TextProperty, "RowNumber");

                var stack = new StackLayout();
                stack.Children.Add(label);
                return stack;
            });
        }

        private DataTemplate CreateStartAddressHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ReportBusiness_Header_TitleStartAddress"));
        }

        private T GetResourceValue<T>(string key)
        {
            // A page-level entry shadows an application entry with the same key, e.g. a page
            // FontSize10 overrides the app-wide one.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            // The dictionary indexer throws if the key is absent, and the cast throws if the
            // stored value is not a T.
            return (T)Application.Current.Resources[key];
        }
    }
}
