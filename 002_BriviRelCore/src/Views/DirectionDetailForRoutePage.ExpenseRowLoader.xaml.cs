/*
 * Builds, in code, the visual tree for one expense row: a three-column grid holding the item's
 * name, a numeric fee box and a delete button. LoadDataTemplate creates the controls and wires
 * their bindings, and GetResource resolves colour and font keys for them. The fee box and the
 * delete button both bind their commands through root's binding context. They pass the row's own
 * binding context as the parameter, so each change or deletion names the row it came from.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Views;
using Prism.Behaviors;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class DirectionDetailForRoutePage : ContentPage
	{
		private sealed partial class ExpenseRowTemplate
		{
			internal object LoadDataTemplate()
			{
				// The bottom margin of 15 is the only spacing between rows; the grid sets no row
				// definitions.
				var rowGrid = new Grid {
					Margin = new Thickness (0, 0, 0, 15),
				};
				// Star widths are relative weights: .5, .4 and .1 sum to 1, giving the name 50%,
				// the fee 40% and the delete button 10% of the row width.
				rowGrid.ColumnDefinitions.Add (new ColumnDefinition {
					Width = new GridLength (.5, GridUnitType.Star),
				});
				rowGrid.ColumnDefinitions.Add (new ColumnDefinition {
					Width = new GridLength (.4, GridUnitType.Star),
				});
				rowGrid.ColumnDefinitions.Add (new ColumnDefinition {
					Width = new GridLength (.1, GridUnitType.Star),
				});

				var nameStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.StartAndExpand,
				};
				Grid.SetColumn (nameStack, 0);
				var nameInnerStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center,
				};
				var nameLabel = new Label {
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
				};
				// With no Source, the binding reads from the row's own binding context, so each
				// row shows its item's Name.
				nameLabel.SetBinding (Label.TextProperty, new Binding {
					Path = "Name",
				});
				nameInnerStack.Children.Add (nameLabel);
				nameStack.Children.Add (nameInnerStack);
				rowGrid.Children.Add (nameStack);

				var feeFrame = new Frame {
					Padding = new Thickness (5, 0, 0, 0),
					BorderColor = (Color)GetResource ("GrayColor2"),
					CornerRadius = 6,
					HasShadow = false,
					HeightRequest = 35,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					IsClippedToBounds = true,
					VerticalOptions = LayoutOptions.Center,
				};
				Grid.SetColumn (feeFrame, 1);
				var feeGrid = new Grid ();
				feeGrid.ColumnDefinitions.Add (new ColumnDefinition {
					Width = new GridLength (1, GridUnitType.Star),
				});
				feeGrid.ColumnDefinitions.Add (new ColumnDefinition {
					Width = GridLength.Auto,
				});
				// Minimum and Maximum are given as strings; with zero decimal digits, fees are
				// whole numbers from 0 to 100000000.
				var feeTextBox = new Syncfusion.SfNumericTextBox.XForms.SfNumericTextBox {
					FontSize = (double)GetResource ("FontSize13"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					InputTransparent = false,
					Maximum = "100000000",
					MaximumNumberDecimalDigits = 0,
					Minimum = "0",
					TextAlignment = TextAlignment.End,
					TextColor = (Color)GetResource ("TextPrimaryColor"),
					VerticalOptions = LayoutOptions.Center,
				};
				feeTextBox.SetBinding (Syncfusion.SfNumericTextBox.XForms.SfNumericTextBox.ValueProperty, new Binding {
					Path = "Fee",
				});
				var feeChangedBehavior = new EventToCommandBehavior ();
				// Source = root makes the path resolve against root's binding context rather than
				// the row item.
				feeChangedBehavior.SetBinding (EventToCommandBehavior.CommandProperty, new Binding {
					Source = root,
					Path = "BindingContext.CalculateDirectionExpensesCommand",
				});
				// Path "." passes the whole row item as the parameter, so the command knows which
				// row's fee changed.
				feeChangedBehavior.SetBinding (EventToCommandBehavior.CommandParameterProperty, new Binding {
					Path = ".",
				});
				feeChangedBehavior.EventArgsConverter = (IValueConverter)GetResource ("ValueEventArgsConverter");
				feeChangedBehavior.EventName = "ValueChanged";
				feeTextBox.Behaviors.Add (feeChangedBehavior);
				feeTextBox.Effects.Add (new Effects.BorderlessEffect ());
				feeGrid.Children.Add (feeTextBox);
				feeFrame.Content = feeGrid;
				rowGrid.Children.Add (feeFrame);

				var deleteStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
				};
				Grid.SetColumn (deleteStack, 2);
				var deleteFrame = new Sharpnado.MaterialFrame.MaterialFrame {
					Padding = new Thickness (0),
					CornerRadius = 6,
					HasShadow = false,
					HeightRequest = 35,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					LightThemeBackgroundColor = (Color)GetResource ("DangerousColor"),
					VerticalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 35,
				};
				var deleteTap = new TapGestureRecognizer ();
				// Uses the same pattern as the fee box: the command comes from root's context and
				// the tapped row's item is the parameter.
				deleteTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding {
					Source = root,
					Path = "BindingContext.DeleteExpensesTypeCommand",
				});
				deleteTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding {
					Path = ".",
				});
				deleteFrame.GestureRecognizers.Add (deleteTap);
				var deleteIcon = new IconView {
					Foreground = (Color)GetResource ("WhiteColor"),
					HeightRequest = 20,
					HorizontalOptions = LayoutOptions.Center,
					Source = "ic_delete.png",
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 20,
				};
				deleteFrame.Content = deleteIcon;
				deleteStack.Children.Add (deleteFrame);
				rowGrid.Children.Add (deleteStack);

				return rowGrid;
			}

			private object GetResource (string key)
			{
				// Keys in root's own resources take precedence. Otherwise the application
				// dictionary is used, and its indexer throws KeyNotFoundException when the key is
				// absent there too.
				var page = root as VisualElement;
				if (page != null && page.Resources != null && page.Resources.TryGetValue (key, out var value))
					return value;
				return Application.Current.Resources[key];
			}
		}
	}
}
