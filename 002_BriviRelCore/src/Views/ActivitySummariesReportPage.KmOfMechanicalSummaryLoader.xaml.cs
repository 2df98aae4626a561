/*
 * Builds in code the cell template for a report grid column: a horizontal stack holding one
 * centered, non-wrapping label whose text comes from a converter applied to the row item.
 * Resources and named elements are looked up through the parentValues array first, and resources
 * then fall back to application-level resources. Either lookup throws KeyNotFoundException when
 * nothing matches, so those sources must be ready before LoadDataTemplate runs.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class ActivitySummariesReportPage : ContentPage
    {
        private sealed partial class KmOfMechanicalSummaryTemplate
        {
            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // Path "." binds to the binding context itself, the whole row item, and the
                // converter also receives the element named dataGrid, found once when the template
                // is built.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryKmOfMechanicalConverter"),
                    converterParameter: FindElement("dataGrid")));
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;

                layout.Children.Add(label);
                return layout;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Entries are tried in array order and the first match wins; entries that
                        // are not a VisualElement are skipped.
                        if (parent is VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                if (Application.Current != null
                    && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            private object FindElement(string name)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is Element element)
                        {
                            var found = element.FindByName<object>(name);
                            // A null result means that element's name scope lacks the name, so the
                            // next parent is tried.
                            if (found != null)
                            {
                                return found;
                            }
                        }
                    }
                }

                throw new KeyNotFoundException($"Can not find the object referenced by {name}");
            }
        }

        private sealed partial class ns
        {
            internal object[] parentValues;
            internal ActivitySummariesReportPage root;
        }
    }
}
