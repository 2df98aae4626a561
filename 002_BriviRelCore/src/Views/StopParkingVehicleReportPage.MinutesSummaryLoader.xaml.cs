/*
 * Builds, in code, the cell view for a minutes summary: a horizontal StackLayout with its own name
 * scope, holding one centered label that does not wrap. The label binds to its whole binding
 * context and turns it into text through a converter found by resource key. The element named
 * dataGrid is passed to that converter as its parameter. Resources and names are both resolved by
 * walking parentValues in order.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BriviRel.Core.Views
{
    public partial class StopParkingVehicleReportPage : ContentPage
	{
        private sealed partial class SummaryMinutesTemplate
        {
            internal object LoadDataTemplate()
            {
                StackLayout root = new StackLayout();
                var namescope = new NameScope();
                NameScope.SetNameScope(root, namescope);
                root.Orientation = StackOrientation.Horizontal;

                var label = new Label();
                // The cast throws if the key is not found, because FindResource then returns null
                // and a null cannot be unboxed to double.
                label.FontSize = (double)FindResource("FontSize10");
                label.HorizontalOptions = LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.LineBreakMode = LineBreakMode.NoWrap;
                // Binding to "." hands the converter the context object itself, and dataGrid is
                // looked up once, when the template is built.
                label.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryMinutesOfManchineOnConverter"),
                    converterParameter: FindByName("dataGrid")));
                label.VerticalOptions = LayoutOptions.FillAndExpand;
                label.VerticalTextAlignment = TextAlignment.Center;

                root.Children.Add(label);
                return root;
            }

            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Earlier entries in parentValues take precedence over later ones and over
                    // application resources.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;

                return null;
            }

            private object FindByName(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        // Parents without a name scope are skipped, and the first match is
                        // returned.
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }

                return null;
            }
        }

        private sealed partial class DataTemplateScope
        {
            internal object[] parentValues;
            internal StopParkingVehicleReportPage root;

            public DataTemplateScope()
            {
            }
        }
    }
}
