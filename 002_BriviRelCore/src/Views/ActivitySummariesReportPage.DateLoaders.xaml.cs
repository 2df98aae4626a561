/*
 * Builds the Label views for a join-date cell and a start/end-time header in the activity
 * summaries report page. Each nested template class returns one configured label from
 * LoadDataTemplate. The cell label binds its text to JoinFK_Date and takes its font size from the
 * FontSize10 resource, searching the template's parent values before the application resources.
 * The header label gets fixed translated text and a text colour that follows the WhiteColor
 * resource.
 */
namespace BriviRel.Core.Views
{
    using BriviRel.Core;
    using BriviRel.Core.Helpers;
    using BriviRel.Core.Resources;
    using BriviRel.Entities;
    using BriviRel.Utilities;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ActivitySummariesReportPage : global::Xamarin.Forms.ContentPage
    {

        private sealed partial class JoinDateCellTemplate
        {
            internal object LoadDataTemplate()
            {
                var label = new Label
                {
                    FontSize = (double)FindResource(parentValues, "FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // The path is resolved against each row's BindingContext, so every cell shows its
                // own item's JoinFK_Date and updates when that property raises a change.
                label.SetBinding(Label.TextProperty, "JoinFK_Date");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;
                // XAlign and YAlign are the older Xamarin.Forms names for HorizontalTextAlignment
                // and VerticalTextAlignment, so these lines repeat the centring already set.
                label.XAlign = TextAlignment.Center;
                label.YAlign = TextAlignment.Center;
                return label;
            }

            /// <summary>
            /// Walks parents in array order, checking each element's own Resources and then the
            /// parent itself as a dictionary, and returns the first match. With null or no matching
            /// parents it falls back to the application resources, and returns null if no level
            /// defines the key.
            /// </summary>
            private static object FindResource(object[] parents, string key)
            {
                if (parents != null)
                {
                    foreach (var parent in parents)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
                        {
                            return elementValue;
                        }
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
                        {
                            return dictionaryValue;
                        }
                    }
                }
                object applicationValue = null;
                // The null-conditional calls let the lookup run without a current Application or
                // application resources, leaving applicationValue null.
                Application.Current?.Resources?.TryGetValue(key, out applicationValue);
                return applicationValue;
            }
        }

        private sealed class StartEndTimeHeaderTemplate
        {
            internal object[] parentValues;

            internal ActivitySummariesReportPage root;

            public StartEndTimeHeaderTemplate()
            {
            }

            internal object LoadDataTemplate()
            {
                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var translation = new TranslateResourceExtension { Text = "ActivitySummariesReport_Table_StartEndTime" };
                // The translation is read once, when the label is built, so the header keeps that
                // text until the template is loaded again.
                label.Text = (string)((IMarkupExtension)translation).ProvideValue(null);
                // A dynamic resource, unlike a one-off lookup, updates the colour if WhiteColor is
                // later replaced in the resources.
                label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.XAlign = TextAlignment.Center;
                label.YAlign = TextAlignment.Center;
                return label;
            }
        }

        private sealed partial class ColumnCellTemplate
        {
            internal object[] parentValues;

            internal ActivitySummariesReportPage root;

            public ColumnCellTemplate()
            {
            }
        }
    }
}
