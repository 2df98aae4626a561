/*
 * Builds the address columns of a speed-overs report table in code, as header and cell labels.
 * Header templates make bold, centred labels whose text comes from a translation key and whose
 * colour follows the "WhiteColor" resource. The start-address cell template binds its label to the
 * row's StartAddress and looks up its font size through FindStaticResource, which searches the
 * template's parentValues before the application resources.
 */
using System.Collections.Generic;
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SpeedOversReportPage : ContentPage
    {
        /// <summary>
        /// Creates a TranslateResourceExtension for the key and calls its ProvideValue with no
        /// service provider, then casts the result to string.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// Searches the parents in array order and returns the first match, so nearer parents win.
        /// For each parent, an element's own Resources are checked, and a parent that is a
        /// ResourceDictionary is searched directly. If parentValues is null or nothing matches, the
        /// application resources are tried next.
        /// </summary>
        private static object FindStaticResource(object[] parentValues, string key)
        {
            if (parentValues != null)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
                        return elementValue;
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                        return dictionaryValue;
                }
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            // A missing key throws instead of returning a default, so the template fails to load.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }

        // <DataTemplate>
        private sealed partial class StartAddressHeaderTemplate
        {
            internal object LoadDataTemplate()
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = Translate("SpeedOversReport_Table_StartAddress"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource lets the colour follow later changes to "WhiteColor".
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            }
        }

        // <DataTemplate>
        private sealed class StartAddressCellTemplate
        {
            /// <summary>
            /// The parent chain passed to FindStaticResource. It may be null.
            /// </summary>
            internal object[] parentValues;
            internal SpeedOversReportPage root;

            internal object LoadDataTemplate()
            {
                // FontSize is resolved once, when the label is created. The resource must be a
                // boxed double, or the cast throws.
                var label = new Label
                {
                    FontSize = (double)FindStaticResource(parentValues, "FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding resolves StartAddress on each row's BindingContext.
                label.SetBinding(Label.TextProperty, "StartAddress");
                return label;
            }
        }

        // <DataTemplate>
        private sealed class EndAddressHeaderTemplate
        {
            internal object[] parentValues;
            internal SpeedOversReportPage root;

            internal object LoadDataTemplate()
            {
                // Built the same way as the start header; only the translation key differs.
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = Translate("SpeedOversReport_Table_EndAddress"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return label;
            }
        }

        private sealed partial class EndAddressCellTemplate
        {
            internal object[] parentValues;
            internal SpeedOversReportPage root;
        }
    }
}
