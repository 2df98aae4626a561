/*
 * Builds the label templates for a fuel status cell, an address cell and an address header, plus a
 * resource lookup that the cell templates use for their font size. Each factory returns a
 * DataTemplate whose delegate creates a new centred label every time the template is instantiated.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GridLength = Xamarin.Forms.GridLength;

namespace BriviRel.Core.Views
{
    public partial class PourFuelReportPage : ContentPage
    {
        public PourFuelReportPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Searches the page's own resources first and then the application-wide ones, so a
        /// page-level key overrides an app-level one. Returns null when neither dictionary has the
        /// key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        private DataTemplate CreateFuelStatusCellTemplate()
        {
            // The delegate runs once per instantiation, so each label gets its own FontSize10
            // lookup and binding. The resource must resolve to a double, because the cast fails on
            // null or on another type.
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
                // The path is resolved against each label's BindingContext, so the bound items
                // need a FuelStatus property.
                label.SetBinding(Label.TextProperty, "FuelStatus");
                return label;
            });
        }

        private DataTemplate CreateAddressHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "PourFuelReport_Table_Address" }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource keeps the colour in step with later changes to WhiteColor,
                // unlike the font size, which is read only once.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateAddressCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "CurrentAddress");
                return label;
            });
        }
    }
}
