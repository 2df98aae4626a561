/*
 * Builds, in code, one row that shows a "from … to …" line followed by a thin separator. The line
 * is a single label whose bold spans are bound to Start and End on whatever binding context the
 * returned view receives. The separator's look comes from the SlimLine style class.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class DirectionDetailForPointPage : ContentPage
    {
        /// <summary>
        /// Each call creates new spans and layouts, so rows built by separate calls share no view
        /// instances. The root StackLayout is returned typed as object.
        /// </summary>
        private object LoadDataTemplate()
        {
            // The resource value is unboxed to double, so the FontSize14 entry must exist and be
            // stored as a double, or this line throws.
            Span startSpan = new Span
            {
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                FontSize = (double)Application.Current.Resources["FontSize14"]
            };
            // The path is resolved against the inherited binding context at runtime; if the
            // property is missing, the span stays empty instead of throwing.
            startSpan.SetBinding(Span.TextProperty, "Start");
            Span endSpan = new Span
            {
                FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                FontSize = ((System.Double)Xamarin.Forms.Application.Current.Resources["FontSize14"])
            };
            endSpan.SetBinding(Span.TextProperty, "End");
            StackLayout stackLayout = new StackLayout
            {
                Children =
                {
                    new Grid()
                    {
                        // The 15-unit bottom margin is the only gap between the text and the
                        // separator, since the outer spacing is zeroed.
                        Margin = new Thickness(0,0,0,15),
                        ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } },
                        Children =
                        {
                            new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new StackLayout()
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        VerticalOptions = LayoutOptions.Center,
                                        Children =
                                        {
                                            new Label()
                                            {
                                                // The literal and bound spans join into one text
                                                // run, so a long value wraps as a single paragraph.
                                                FormattedText =  new FormattedString
                                                {
                                                    Spans =
                                                    {
                                                        new Span { Text = "Từ " },
                                                        startSpan,
                                                        new Span{ Text = " đến " },
                                                        endSpan
                                                    }
                                                },
                                                HorizontalOptions = LayoutOptions.Start,
                                                HorizontalTextAlignment = TextAlignment.Start
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    },
                    new BoxView
                    {
                        StyleClass = new List<string>{"SlimLine"}
                    }
                }
            };
            // Zero spacing keeps the separator directly under the grid's margin.
            stackLayout.Spacing = 0;
            return stackLayout;
        }
    }
}
