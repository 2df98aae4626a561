/*
 * Builds in code the grid templates for a report's start-address and fuel-consumed columns. Both
 * cell templates call CreateCenteredCellLayout, which binds a centered label to a row property and
 * wraps it in a StackLayout. The header template shows a translated caption in the themed white
 * color. Font size comes from FindStaticResourceValue, which checks the page's resources before
 * the application's.
 */
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.ComponentModel;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using Prism.Services;
using BriviRel.Utilities;
using BriviRel.Core.ViewModels.Report;
using BriviRel.Core.Resources;
using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views
{

    public partial class MachineVehicleReport : ContentPage
    {
        private DataTemplate CreateFuelConsumedCellTemplate()
        {
            // The DataTemplate runs this factory once per created cell, so each row gets its own
            // label, bound bold to that row's FuelConsumed.
            return new DataTemplate(() => CreateCenteredCellLayout("FuelConsumed", true));
        }

        private DataTemplate CreateStartAddressHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension
                    {
                        Text = "ReportMachine_Label_Grid_StartAddress"
                    }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource, unlike a fixed color, makes the header follow later changes
                // to the WhiteColor entry.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            });
        }

        private DataTemplate CreateStartAddressCellTemplate()
        {
            return new DataTemplate(() => CreateCenteredCellLayout("StartAddress", false));
        }

        private View CreateCenteredCellLayout(string bindingPath, bool bold)
        {
            var label = new Label
            {
                FontSize = (double)FindStaticResourceValue("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            if (bold)
            {
                label.FontAttributes = FontAttributes.Bold;
            }
            // The path is resolved against each cell's BindingContext, so the row item must expose
            // that property.
            label.SetBinding(Label.TextProperty, bindingPath);

            var layout = new StackLayout();
            layout.Children.Add(label);
            return layout;
        }

        /// <summary>
        /// Page resources take precedence; for example, a FontSize10 defined on both the page and
        /// the application yields the page's value.
        /// </summary>
        private object FindStaticResourceValue(string key)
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
    }
}
