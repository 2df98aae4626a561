/*
 * Builds in code the visual tree for one expense row: a three-column grid with a bound name label,
 * a bordered numeric fee entry and a red delete tap target. Colours, font sizes and the converter
 * come from GetResource, which searches the resources of the elements in parentValues and then the
 * application's resources. The two commands come from FindReference, which searches the name
 * scopes of those same parents for the element named "root". Each call to LoadDataTemplate returns
 * a new grid, and its bindings resolve against whatever item becomes that grid's binding context.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using Prism.Behaviors;
using Sharpnado.MaterialFrame;
using Syncfusion.SfNumericTextBox.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DirectionDetailForPointPage : ContentPage
    {
        private sealed partial class ExpenseRowTemplate
        {
            internal object LoadDataTemplate()
            {
                var rowGrid = new Grid();
                // Gives each generated row a name scope of its own.
                NameScope.SetNameScope(rowGrid, new NameScope());
                rowGrid.Margin = new Thickness(0, 0, 0, 15);
                // Star widths split the row in proportion .5 : .4 : .1, so a 300-unit-wide row
                // gives 150 to the name, 120 to the fee and 30 to the delete button.
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.5, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.4, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.1, GridUnitType.Star) });

                var nameColumn = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetColumn(nameColumn, 0);
                var nameLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center
                };
                var nameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                // Paths such as "Name" and later "Fee" resolve against the row item set as the
                // grid's binding context.
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLayout.Children.Add(nameLabel);
                nameColumn.Children.Add(nameLayout);
                rowGrid.Children.Add(nameColumn);

                var costFrame = new Frame
                {
                    Padding = new Thickness(5, 0, 0, 0),
                    BorderColor = (Color)GetResource("GrayColor2"),
                    CornerRadius = 6,
                    HasShadow = false,
                    HeightRequest = 35,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(costFrame, 1);

                var costGrid = new Grid();
                costGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                costGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var costEntry = new SfNumericTextBox
                {
                    FontSize = (double)GetResource("FontSize13"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    InputTransparent = false
                };
                // Together with the next two lines, this limits the fee to whole numbers from 0 to
                // 100,000,000, because MaximumNumberDecimalDigits of 0 allows no fractional
                // digits.
                costEntry.SetValue(SfNumericTextBox.MaximumProperty, 100000000d);
                costEntry.SetValue(SfNumericTextBox.MaximumNumberDecimalDigitsProperty, 0);
                costEntry.SetValue(SfNumericTextBox.MinimumProperty, 0d);
                costEntry.SetValue(SfNumericTextBox.TextAlignmentProperty, TextAlignment.End);
                costEntry.TextColor = (Color)GetResource("TextPrimaryColor");
                costEntry.VerticalOptions = LayoutOptions.Center;
                // Fee is bound to Value, so edits flow back to the row item and also raise the
                // ValueChanged event that the behavior below listens for.
                costEntry.SetBinding(SfNumericTextBox.ValueProperty, "Fee");

                var calculateBehavior = new EventToCommandBehavior();
                // The command lives on the page's binding context, not on the row item, so the
                // binding uses the element named "root" as its source and reads the command
                // through its BindingContext.
                calculateBehavior.SetBinding(EventToCommandBehavior.CommandProperty,
                    new Binding("BindingContext.CalculateDirectionExpensesCommand", source: FindReference("root")));
                // "." passes the row item itself, so the command receives the expense whose fee
                // changed.
                calculateBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, ".");
                // Each ValueChanged event runs the command, and ValueEventArgsConverter converts
                // the event's arguments for the behavior.
                calculateBehavior.EventArgsConverter = (IValueConverter)GetResource("ValueEventArgsConverter");
                calculateBehavior.EventName = "ValueChanged";
                costEntry.Behaviors.Add(calculateBehavior);
                costEntry.Effects.Add(new BorderlessEffect());

                costGrid.Children.Add(costEntry);
                costFrame.Content = costGrid;
                rowGrid.Children.Add(costFrame);

                var deleteColumn = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetColumn(deleteColumn, 2);

                var deleteButton = new MaterialFrame
                {
                    Padding = new Thickness(0),
                    CornerRadius = 6,
                    HasShadow = false,
                    HeightRequest = 35,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    LightThemeBackgroundColor = (Color)GetResource("DangerousColor"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 35
                };

                var deleteTap = new TapGestureRecognizer();
                // Uses the same "root" lookup as the fee command, and "." hands the tapped row's
                // item to the delete command.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DeleteExpensesTypeCommand", source: FindReference("root")));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                deleteButton.GestureRecognizers.Add(deleteTap);

                // The white icon is fixed at 20×20 inside the 35×35 red frame, which leaves a
                // margin around it.
                var deleteIcon = new IconView
                {
                    Foreground = (Color)GetResource("WhiteColor"),
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.Center
                };
                deleteIcon.SetValue(IconView.SourceProperty, "ic_delete.png");
                deleteIcon.VerticalOptions = LayoutOptions.Center;
                deleteIcon.WidthRequest = 20;

                deleteButton.Content = deleteIcon;
                deleteColumn.Children.Add(deleteButton);
                rowGrid.Children.Add(deleteColumn);

                return rowGrid;
            }

            /// <summary>
            /// Returns the value from the first element in parentValues that is a VisualElement
            /// whose Resources contain the key. Parents that are not visual elements, have no
            /// resources or lack the key are skipped. The application's resources are used only
            /// when no parent supplies the key. Callers cast the result, for example to Color or
            /// double, so the stored value must have that type.
            /// </summary>
            private object GetResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element
                        && element.Resources != null
                        && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Returns the first non-null element that any parent's name scope resolves for the
            /// name. Parents that are not bindable, or that have no name scope, are skipped.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var value = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (value != null)
                        {
                            return value;
                        }
                    }
                }
                // If no parent's scope knows the name, null is returned and the command bindings
                // get a null source.
                return null;
            }
        }
    }
}
