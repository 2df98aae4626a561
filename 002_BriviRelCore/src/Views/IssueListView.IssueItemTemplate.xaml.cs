/*
 * Builds, in code, the visual tree for one row of an issue list: a three-column grid followed by a
 * separator line. Each call to LoadDataTemplate creates a new set of controls with its own name
 * scope, so rows share no control instances. Every binding without an explicit source reads from
 * the row's binding context: icon, title, status, due date and favourite flag. The favourite tap
 * is the exception; its command comes from the owner view's element named "root". Converters and
 * font sizes come from FindResource, which searches upward from the owner at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FFImageLoading.Forms;

using BriviRel.Core.Controls;

namespace BriviRel.Core.Views
{
    public partial class IssueListView : global::Xamarin.Forms.ContentView {

        private sealed class IssueItemTemplate
        {
            private readonly IssueListView owner;

            internal IssueItemTemplate(IssueListView owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Walks from the owner up its Parent chain and returns the first match found in a
            /// visual element's own Resources. Only when no ancestor holds the key does it read
            /// Application.Current.Resources. Lookups therefore depend on where the owner sits in
            /// the tree when the template is built, not on the row's position.
            /// </summary>
            private object FindResource(string key)
            {
                Element element = owner;
                while (element != null)
                {
                    if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                    element = element.Parent;
                }
                return Application.Current.Resources[key];
            }

            internal object LoadDataTemplate()
            {
                var content = new StackLayout {
                    Spacing = 0
                };
                // A fresh scope per call keeps any names inside this row from clashing with names
                // in other rows or in the owner.
                var name = new NameScope();
                NameScope.SetNameScope(content, name);

                // The three star columns split the width left after spacing in the ratio 1:8:1.
                // For example, a width of 300 loses 20 to the two gaps, leaving 28, 224 and 28.
                var GridContent = new Grid {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString(".1*,.8*,.1*"),
                    ColumnSpacing = 10
                };

                var stackLayout = new StackLayout {
                    HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(stackLayout, 0);
                var cachedImage = new CachedImage {
                    BitmapOptimizations = true, HeightRequest = 30, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 30
                };
                cachedImage.SetBinding(CachedImage.SourceProperty, "IconCode");
                stackLayout.Children.Add(cachedImage);
                GridContent.Children.Add(stackLayout);

                var storyboard = new StackLayout {
                    Spacing = 5, VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(storyboard, 1);

                var title = new Label {
                    FontSize = 15, HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.TailTruncation, MaxLines = 1, VerticalOptions = LayoutOptions.CenterAndExpand
                };
                title.SetBinding(Label.TextProperty, "Title");
                storyboard.Children.Add(title);

                // The cast unboxes the resource, so "FontSize13" must hold a double or building
                // the row throws.
                var status = new Label {
                    FontSize = (double)FindResource("FontSize13"), HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.CenterAndExpand
                };
                status.StyleClass = new System.Collections.Generic.List<string> {"BoldText"};
                status.SetBinding(Label.TextProperty, "Status");
                // Colour comes from TicketStatus through a converter, while the text comes from
                // Status, so the two may differ per item.
                status.SetBinding(Label.TextColorProperty, new Binding("TicketStatus", converter: (IValueConverter)FindResource("StatusTypeIssueColor")));
                storyboard.Children.Add(status);

                var dueDate = new Label {
                    FontSize = (double)FindResource("FontSize13"), HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Start, VerticalOptions = LayoutOptions.CenterAndExpand
                };
                dueDate.SetBinding(Label.TextColorProperty, new Binding("TicketStatus", converter: (IValueConverter)FindResource("DueDateIssueColor")));
                var dueDateValue = new Span();
                dueDateValue.SetBinding(Span.TextProperty, new Binding("DueDate", converter: (IValueConverter)FindResource("MinDateTimeConverter")));
                // The fixed prefix span stays constant and only the second span follows DueDate
                // through its converter.
                dueDate.FormattedText = new FormattedString {Spans = {new Span {Text = "Lịch hẹn hoàn thành: "}, dueDateValue}};
                storyboard.Children.Add(dueDate);
                GridContent.Children.Add(storyboard);

                var stackLayout1 = new StackLayout {
                    HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(stackLayout1, 2);
                var tapGestureRecognizer = new TapGestureRecognizer{NumberOfTapsRequired=1};
                // The command is resolved from the BindingContext of the owner's "root" element,
                // so the tap reaches the page-level command rather than a member of the row item.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.FavouriteIssueCommand", source: owner.FindByName<object>("root")));
                // "." passes the whole row item as the command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                stackLayout1.GestureRecognizers.Add(tapGestureRecognizer);
                var icon = new IconView {
                    HeightRequest = 18, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, WidthRequest = 18
                };
                icon.SetValue(IconView.SourceProperty, "ic_star.png");
                // The star image is fixed and only its foreground colour changes, derived from
                // IsFavorites by the converter.
                icon.SetBinding(IconView.ForegroundProperty, new Binding("IsFavorites", converter: (IValueConverter)FindResource("FavouriteIssueColor")));
                stackLayout1.Children.Add(icon);
                GridContent.Children.Add(stackLayout1);
                content.Children.Add(GridContent);

                // The vertical margins of 10 add space above and below the separator that ends
                // each row.
                var boxView = new BoxView {
                    Margin = new Thickness(0, 10, 0, 10), StyleClass = new System.Collections.Generic.List<string> {"SlimLine"}
                };
                content.Children.Add(boxView);
                return content;
            }
        }
    }
}
