/*
 * Builds the labels that the activity summaries report page uses as header and cell templates in
 * code. Each template class holds the parent chain it was created under in parentValues. Its
 * LoadDataTemplate creates a new Label on each call, reads sizes through FindTemplateResource and
 * binds the text to a property of the row item. Resource lookup checks those parents first and
 * then application resources, so a key defined closer to the template wins.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using FFImageLoading.Forms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;

namespace BriviRel.Core.Views
{
    public partial class ActivitySummariesReportPage : ContentPage
    {
        /// <summary>
        /// Returns the first value found for key, checking parentValues in array order and then
        /// Application.Current.Resources. It throws KeyNotFoundException when no dictionary holds
        /// the key, so a missing FontSize10 stops template loading instead of falling back to a
        /// default.
        /// </summary>
        private static object FindTemplateResource(object[] parentValues, string key)
        {
            if (parentValues != null)
            {
                foreach (var parent in parentValues)
                {
                    // A parent may be a visual element, whose Resources are used, or a bare
                    // ResourceDictionary; any other object, or a null entry, yields null and is
                    // skipped.
                    var resources = (parent as VisualElement)?.Resources ?? parent as ResourceDictionary;
                    if (resources != null && resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
            {
                return applicationValue;
            }

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        private sealed partial class NameTypeCellTemplate
        {
            internal object LoadDataTemplate()
            {
                var label = new Label();
                // The cast needs the resource value to be a double; a value of another type throws
                // InvalidCastException here.
                label.FontSize = (double)FindTemplateResource(parentValues, "FontSize10");
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                // Text follows the NameType property of each row's binding context.
                label.SetBinding(Label.TextProperty, "NameType");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetValue(Label.XAlignProperty, TextAlignment.Center);
                label.SetValue(Label.YAlignProperty, TextAlignment.Center);
                return label;
            }
        }

        private sealed class VehiclePlateHeaderTemplate
        {
            internal object[] parentValues;
            internal ActivitySummariesReportPage root;

            internal object LoadDataTemplate()
            {
                var label = new Label();
                label.FontAttributes = FontAttributes.Bold;
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                var translateResourceExtension = new BriviRel.Core.Helpers.TranslateResourceExtension();
                translateResourceExtension.Text = "ActivitySummariesReport_Table_VehiclePlate";
                // The extension is resolved at once with no service provider, so the header gets a
                // plain translated string rather than a binding.
                label.Text = (string)((IMarkupExtension)translateResourceExtension).ProvideValue(null);
                // A dynamic resource, so the header colour follows later changes to WhiteColor,
                // unlike the one-time font size lookups.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.SetValue(Label.XAlignProperty, TextAlignment.Center);
                label.SetValue(Label.YAlignProperty, TextAlignment.Center);
                return label;
            }
        }

        private sealed class VehiclePlateCellTemplate
        {
            internal object[] parentValues;
            internal ActivitySummariesReportPage root;

            internal object LoadDataTemplate()
            {
                var label = new Label();
                label.FontSize = (double)FindTemplateResource(parentValues, "FontSize10");
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                // Text follows the VehiclePlate property of each row's binding context.
                label.SetBinding(Label.TextProperty, "VehiclePlate");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.SetValue(Label.XAlignProperty, TextAlignment.Center);
                label.SetValue(Label.YAlignProperty, TextAlignment.Center);
                return label;
            }
        }

        private sealed partial class NextColumnTemplate
        {
            /// <summary>
            /// This array is what FindTemplateResource searches before application resources.
            /// </summary>
            internal object[] parentValues;
            internal ActivitySummariesReportPage root;
        }
    }
}
