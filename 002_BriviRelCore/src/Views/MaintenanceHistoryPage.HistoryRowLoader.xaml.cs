/*
 * Builds in code the row layout for one maintenance history entry: a grid of five content cells
 * split by thin lines, with a full-width line beneath. LoadDataTemplate creates the grid and fills
 * it through small helpers that place views, make line boxes, value cells and labels. Those labels
 * are shown or hidden by a norm-type converter. Every font size, color and converter comes from
 * FindResource, which searches parentValues first and then the application resources, so those
 * keys must exist in one of them before a row is built.
 */
using System.Collections.Generic;
using BriviRel.Entities;
using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Navigation;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class MaintenanceHistoryPage : ContentPage
	{
		private sealed partial class HistoryRowTemplate
		{
			internal object LoadDataTemplate()
			{
				var grid = new Grid
				{
					ColumnSpacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					RowSpacing = 0
				};
				// Row 0 holds the cells. Row 1 is fixed at 1 unit and holds only the bottom line.
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
				// Widths alternate between content and 1-unit line columns: content sits in
				// columns 0, 2, 4, 6 and 8, lines in 1, 3, 5 and 7, and the star column 8 takes
				// whatever width is left.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				// Service name
				var serviceNameLabel = new Label
				{
					FontSize = (double)FindResource("FontSize10"),
					HorizontalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.TailTruncation,
					MaxLines = 2
				};
				serviceNameLabel.SetBinding(Label.TextProperty, "ServiceName");
				var serviceNameInner = new StackLayout
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Spacing = 0,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				serviceNameInner.Children.Add(serviceNameLabel);
				// Padding 10 keeps the service name off the neighbouring line, and the centered
				// inner stack centers the label inside the 110-wide column.
				var serviceNameCell = new StackLayout { Padding = new Thickness(10) };
				serviceNameCell.Children.Add(serviceNameInner);
				AddToGrid(grid, serviceNameCell, 0);

				AddToGrid(grid, CreateSlimLine(), 1);

				// Maintenance date
				var dateLabel = new Label { FontSize = (double)FindResource("FontSize10") };
				// The date is shown through the DateConverter resource, not as the raw
				// MaintainDate value.
				dateLabel.SetBinding(Label.TextProperty, new Binding("MaintainDate", converter: (IValueConverter)FindResource("DateConverter"), converterParameter: ""));
				var dateInner = new StackLayout
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Spacing = 0,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				dateInner.Children.Add(dateLabel);
				var dateCell = new StackLayout();
				dateCell.Children.Add(dateInner);
				AddToGrid(grid, dateCell, 2);

				AddToGrid(grid, CreateSlimLine(), 3);

				// Unit
				var unitCell = CreateValueCell();
				// Each of the three value cells stacks a km label (parameter "1"), a line
				// (parameter "0") and an hour label (parameter "2"). TypeNormConverter, given the
				// whole item and that parameter, decides which of them is visible, so one layout
				// serves every norm type.
				var kmUnitLabel = CreateValueLabel("1");
				kmUnitLabel.Text = "Km";
				unitCell.Children.Add(kmUnitLabel);
				var unitSeparator = CreateSlimLine();
				// HeightRequest 1 makes this line horizontal inside the stack. The vertical lines
				// between cells get their thickness from their 1-wide grid columns instead.
				unitSeparator.HeightRequest = 1;
				unitSeparator.HorizontalOptions = LayoutOptions.FillAndExpand;
				unitSeparator.SetBinding(VisualElement.IsVisibleProperty, CreateNormTypeBinding("0"));
				unitCell.Children.Add(unitSeparator);
				var hourUnitLabel = CreateValueLabel("2");
				hourUnitLabel.Text = "Giờ";
				unitCell.Children.Add(hourUnitLabel);
				AddToGrid(grid, unitCell, 4);

				AddToGrid(grid, CreateSlimLine(), 5);

				// Accumulated value
				var accumulationCell = CreateValueCell();
				var accumulationKmLabel = CreateValueLabel("1");
				// The km row binds AccumulationKm and the hour row binds AccumulationMachineOn,
				// matching the Km and Giờ units in the cell to the left.
				accumulationKmLabel.SetBinding(Label.TextProperty, "AccumulationKm");
				accumulationCell.Children.Add(accumulationKmLabel);
				var accumulationSeparator = CreateSlimLine();
				accumulationSeparator.HeightRequest = 1;
				accumulationSeparator.HorizontalOptions = LayoutOptions.FillAndExpand;
				accumulationSeparator.SetBinding(VisualElement.IsVisibleProperty, CreateNormTypeBinding("0"));
				accumulationCell.Children.Add(accumulationSeparator);
				var accumulationHourLabel = CreateValueLabel("2");
				accumulationHourLabel.SetBinding(Label.TextProperty, "AccumulationMachineOn");
				accumulationCell.Children.Add(accumulationHourLabel);
				AddToGrid(grid, accumulationCell, 6);

				AddToGrid(grid, CreateSlimLine(), 7);

				// Norm value
				var normCell = CreateValueCell();
				var normKmLabel = CreateValueLabel("1");
				// Same pattern as the accumulated cell, bound to NormKm and NormHour.
				normKmLabel.SetBinding(Label.TextProperty, "NormKm");
				normCell.Children.Add(normKmLabel);
				var normSeparator = CreateSlimLine();
				normSeparator.HeightRequest = 1;
				normSeparator.SetBinding(VisualElement.IsVisibleProperty, CreateNormTypeBinding("0"));
				normCell.Children.Add(normSeparator);
				var normHourLabel = CreateValueLabel("2");
				normHourLabel.SetBinding(Label.TextProperty, "NormHour");
				normCell.Children.Add(normHourLabel);
				AddToGrid(grid, normCell, 8);

				// Bottom line
				var bottomLine = CreateSlimLine();
				// A span of 9 covers columns 0 through 8, so the line runs under every cell; if
				// columns are added, the span must grow to match.
				Grid.SetRow(bottomLine, 1);
				Grid.SetColumn(bottomLine, 0);
				Grid.SetColumnSpan(bottomLine, 9);
				grid.Children.Add(bottomLine);

				return grid;
			}

			/// <summary>
			/// Every view placed by this helper goes into row 0, the content row; only the bottom
			/// line is placed in row 1 directly.
			/// </summary>
			private static void AddToGrid(Grid grid, View view, int column)
			{
				Grid.SetRow(view, 0);
				Grid.SetColumn(view, column);
				grid.Children.Add(view);
			}

			private static BoxView CreateSlimLine()
			{
				// The line's look comes entirely from the SlimLine style class, since the BoxView
				// sets no color or size itself.
				return new BoxView { StyleClass = new List<string> { "SlimLine" } };
			}

			private StackLayout CreateValueCell()
			{
				return new StackLayout
				{
					BackgroundColor = (Color)FindResource("WhiteColor"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0,
					VerticalOptions = LayoutOptions.Center
				};
			}

			private Label CreateValueLabel(string normType)
			{
				// HeightRequest 30 gives each visible value line the same height, so km and hour
				// values line up across the three value cells.
				var label = new Label
				{
					FontSize = (double)FindResource("FontSize10"),
					HeightRequest = 30,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					VerticalTextAlignment = TextAlignment.Center
				};
				label.SetBinding(VisualElement.IsVisibleProperty, CreateNormTypeBinding(normType));
				return label;
			}

			private Binding CreateNormTypeBinding(string normType)
			{
				// Path "." binds to the row's whole binding context, not one property, so the
				// converter receives the entire item. The converter is looked up again on every
				// call.
				return new Binding(".", converter: (IValueConverter)FindResource("TypeNormConverter"), converterParameter: normType);
			}

			private object FindResource(string key)
			{
				// The first element in parentValues whose resources contain the key wins, so its
				// value overrides any same-named application resource.
				foreach (var parent in parentValues)
				{
					if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
					{
						return value;
					}
				}
				// The ResourceDictionary indexer throws KeyNotFoundException for an absent key.
				// Callers cast the result directly, so a resource of the wrong type throws
				// InvalidCastException.
				return Application.Current.Resources[key];
			}
		}
	}
}
