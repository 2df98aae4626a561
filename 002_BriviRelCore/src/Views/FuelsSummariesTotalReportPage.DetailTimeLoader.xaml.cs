/*
 * Builds in code the layout for one detail-time cell of the fuel summaries report: a tightly
 * spaced stack of two labels showing the item's StartTime and EndTime through a date-time
 * converter. Tapping the stack runs the DetailVehicleCommand of the element named "this", passing
 * the item's OrderNumber. Resources and named elements are looked up through parentValues, which
 * must be set before LoadDataTemplate runs.
 */
namespace BriviRel.Core.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public partial class FuelsSummariesTotalReportPage
    {
        private sealed partial class DetailTimeCellTemplate
        {
            /// <summary>
            /// Searched in array order by both lookups, and the first match wins; a null array
            /// makes either lookup throw.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var templateRoot = new StackLayout { Spacing = 1d };
                // Gives the cell root its own name scope, separate from the scopes that
                // FindReference searches.
                NameScope.SetNameScope(templateRoot, new NameScope());

                var tapGesture = new TapGestureRecognizer();
                // The command comes from the BindingContext of the element named "this", not from
                // the cell's item; FindReference returns null when no scope holds that name.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DetailVehicleCommand", source: FindReference("this")));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("OrderNumber"));
                tapGesture.NumberOfTapsRequired = 1;
                templateRoot.GestureRecognizers.Add(tapGesture);

                // The cast unboxes the resource, so a missing "FontSize10" key throws here.
                var startTimeLabel = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                startTimeLabel.SetBinding(Label.TextProperty,
                    new Binding("StartTime", converter: (IValueConverter)FindResource("DateTimeConverter")));
                // A dynamic resource, so the text color follows later changes to "PrimaryColor".
                startTimeLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                startTimeLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                startTimeLabel.XAlign = TextAlignment.Center;
                // The start time sits at the bottom and the end time at the top, keeping both near
                // the one-unit gap.
                startTimeLabel.YAlign = TextAlignment.End;
                templateRoot.Children.Add(startTimeLabel);

                var endTimeLabel = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                endTimeLabel.SetBinding(Label.TextProperty,
                    new Binding("EndTime", converter: (IValueConverter)FindResource("DateTimeConverter")));
                endTimeLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                endTimeLabel.VerticalOptions = LayoutOptions.FillAndExpand;
                endTimeLabel.XAlign = TextAlignment.Center;
                endTimeLabel.YAlign = TextAlignment.Start;
                templateRoot.Children.Add(endTimeLabel);

                return templateRoot;
            }

            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    // Entries that are not BindableObject are skipped.
                    if (parent is BindableObject bindable)
                    {
                        var value = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (value != null)
                        {
                            return value;
                        }
                    }
                }
                return null;
            }

            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // A resource on any parent takes priority over one on the application.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                object appValue = null;
                // appValue stays null when there is no current application or the key is absent.
                Application.Current?.Resources?.TryGetValue(key, out appValue);
                return appValue;
            }
        }
    }
}
