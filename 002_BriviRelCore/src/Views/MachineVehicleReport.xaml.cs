/*
 * Builds the Syncfusion grid's header and order-number cell templates in code rather than XAML.
 * Each template's factory lambda runs whenever the grid needs a new header or cell, so it returns
 * a fresh element every time. Header labels get translated, bold, centered text. The cell label
 * binds to the row's OrderNumber and takes its font size from page or application resources.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Entities;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class MachineVehicleReport : ContentPage
    {
        private DataTemplate CreateOrderNumberHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("Common_Label_TitleGrid_OrderNumber"));
        }

        private DataTemplate CreateOrderNumberCellTemplate()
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
                // The size is applied only when the key exists and holds a double, otherwise the
                // label keeps its default size.
                if (TryGetStaticResource("FontSize10", out var fontSize) && fontSize is double size)
                {
                    label.FontSize = size;
                }
                // The path is resolved against each row's binding context.
                label.SetBinding(Label.TextProperty, "OrderNumber");

                var stack = new StackLayout();
                stack.Children.Add(label);
                return stack;
            });
        }

        private DataTemplate CreateFromDateHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("Common_Label_Grid_FromDate"));
        }

        private static Label CreateHeaderLabel(string resourceKey)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = Translate(resourceKey)
            };
            // A dynamic resource tracks later changes to WhiteColor. If the key is absent, the
            // default color stays.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private static string Translate(string resourceKey)
        {
            // ProvideValue is called with no service provider. The `as` cast yields null for any
            // non-string result.
            return ((IMarkupExtension)new TranslateResourceExtension { Text = resourceKey }).ProvideValue(null) as string;
        }

        private bool TryGetStaticResource(string key, out object value)
        {
            value = null;
            // Page-level resources win over application-wide ones when both define the key.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return true;
            }
            // This returns false when there is no current application or neither dictionary has
            // the key.
            return Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value);
        }
    }
}
