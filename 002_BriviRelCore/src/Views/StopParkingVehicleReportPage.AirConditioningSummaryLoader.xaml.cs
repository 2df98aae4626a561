/*
 * Builds the visual content for one air-conditioning summary cell: a horizontal StackLayout
 * holding a single centered, non-wrapping label. The label's text comes from a converter applied
 * to the whole bound item. The converter and the named "dataGrid" element are looked up at load
 * time. Resources are searched in the parent elements and then in the application; references are
 * searched in the parents' name scopes. Either lookup throws when nothing matches.
 */
namespace BriviRel.Core.Views
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Syncfusion.XForms.Buttons;
    using BriviRel.Core.Effects;
    using FFImageLoading.Forms;
    using FFImageLoading.Svg.Forms;
    using FontAwesome;
    using BriviRel.Core.Helpers;
    using BriviRel.Core;
    using BriviRel.Controls;
    using Sharpnado.MaterialFrame;
    using Syncfusion.SfDataGrid.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    public partial class StopParkingVehicleReportPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class AirConditioningSummaryTemplate
        {
            internal object LoadDataTemplate()
            {
                var element = new StackLayout();
                // The root gets its own name scope, so names registered inside this template
                // resolve separately from the page's scope.
                NameScope.SetNameScope(element, new NameScope());
                element.Orientation = StackOrientation.Horizontal;

                var element2 = new Label();
                element2.FontSize = (double)FindResource("FontSize10");
                element2.HorizontalOptions = LayoutOptions.FillAndExpand;
                element2.HorizontalTextAlignment = TextAlignment.Center;
                element2.LineBreakMode = LineBreakMode.NoWrap;
                // The "." path binds to the entire binding context rather than one property. The
                // data grid passed as converter parameter must already be findable, or
                // FindReference throws before the binding is built.
                element2.SetBinding(Label.TextProperty, new Binding(".",
                    converter: (IValueConverter)FindResource("SummaryMinutesOfAirConditioningOnConverter"),
                    converterParameter: FindReference("dataGrid")));
                element2.VerticalOptions = LayoutOptions.FillAndExpand;
                element2.VerticalTextAlignment = TextAlignment.Center;
                element.Children.Add(element2);

                return element;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // Parents are checked in the order parentValues yields them, and the first one
                    // whose Resources holds the key wins.
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                        {
                            return value;
                        }
                    }
                }

                // Application resources are consulted only after no parent defines the key.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            private object FindReference(string name)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is BindableObject bindable)
                        {
                            // A parent without a name scope gives null here and is skipped instead
                            // of failing.
                            var value = NameScope.GetNameScope(bindable)?.FindByName(name);
                            if (value != null)
                            {
                                return value;
                            }
                        }
                    }
                }

                // Unlike FindResource, there is no application-level fallback for named
                // references.
                throw new KeyNotFoundException($"Can not find the object referenced by {name}");
            }
        }
    }
}
