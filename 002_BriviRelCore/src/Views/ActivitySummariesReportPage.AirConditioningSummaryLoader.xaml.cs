/*
 * Builds the cell view for an air-conditioning summary column: a horizontal stack holding one
 * centered, non-wrapping label whose text comes from a converter applied to the whole bound item.
 * Resources are looked up in the elements held in parentValues, in order, before falling back to
 * application resources. The converter also receives the element named "dataGrid", located through
 * those same elements' name scopes when the template is loaded.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BriviRel.Core.Views
{
    public partial class ActivitySummariesReportPage
    {
        private sealed partial class AirConditioningSummaryTemplate
        {
            internal object LoadDataTemplate()
            {
                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // Gives the template root its own name scope, separate from the page's.
                NameScope.SetNameScope(stack, new NameScope());

                // If "FontSize10" is not found, FindResource returns null and the double cast
                // throws.
                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // Path "." binds the label to the item itself rather than to one of its
                // properties; the converter parameter is resolved once, at load time, not per
                // binding update.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryMinutesOfAirConditioningOnConverter"),
                    converterParameter: FindByName("dataGrid")));
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;

                stack.Children.Add(label);
                return stack;
            }

            private object FindResource(string key)
            {
                // The first element whose resource dictionary holds the key wins; entries that are
                // not VisualElements are skipped.
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        if (value is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var resource))
                        {
                            return resource;
                        }
                    }
                }

                if (Application.Current?.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appResource))
                {
                    return appResource;
                }

                return null;
            }

            private object FindByName(string name)
            {
                if (parentValues == null)
                {
                    return null;
                }

                // Checks each bindable's own name scope in order and returns the first match, or
                // null if none has the name.
                foreach (var value in parentValues)
                {
                    if (value is BindableObject bindable)
                    {
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }

                return null;
            }
        }
    }
}
