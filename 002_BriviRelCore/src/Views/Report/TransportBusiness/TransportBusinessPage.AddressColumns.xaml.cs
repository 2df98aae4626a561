/*
 * Builds the address columns of the transport report page in code: a bold, centred header label
 * for the end address and centred cell labels bound to the start or end address of each item. Both
 * cell templates go through one shared label factory, whose font size comes from a resource lookup
 * that checks the page first and then the application.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Core.Resources;
using BriviRel.Entities;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfDataGrid.XForms;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : ContentPage
    {

        /// <summary>
        /// Start and end cells differ only in the property path passed to the shared factory.
        /// </summary>
        private object LoadStartAddressCellTemplate()
        {
            return CreateAddressCell("StartAddress");
        }

        private object LoadEndAddressHeaderTemplate()
        {
            // The header text is translated once, when the label is created, rather than bound.
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = new TranslateResourceExtension { Text = "ReportBusiness_Header_TitleEndAddress" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            // A dynamic resource, so the text colour follows later changes to the "WhiteColor"
            // resource.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        private object LoadEndAddressCellTemplate()
        {
            return CreateAddressCell("EndAddress");
        }

        private Label CreateAddressCell(string bindingPath)
        {
            // The font size lookup throws if "FontSize10" is missing, and the cast fails if it is
            // not a double.
            var label = new Label
            {
                FontSize = (double)FindResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                XAlign = TextAlignment.Center,
                YAlign = TextAlignment.Center
            };
            // The path is resolved against the label's BindingContext.
            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }

        private object FindResource(string key)
        {
            // Page resources take precedence over application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            throw new KeyNotFoundException($"Resource '{key}' not found.");
        }
    }
}
