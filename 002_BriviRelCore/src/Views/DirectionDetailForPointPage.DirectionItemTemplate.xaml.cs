/*
 * Builds, in code, the per-item view for the page's direction list: a start point, a short
 * connecting line and an end point on the left, with a toll amount on the right.
 * CreateDirectionItemTemplate returns a DataTemplate whose factory builds a fresh view tree each
 * time an item needs one, and binds every element to that item's Start, End, Name and Tolls paths.
 * FindStaticResource supplies the visibility converter, checking the page's resources before the
 * application's.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class DirectionDetailForPointPage : ContentPage
	{
		/// <summary>
		/// Checks the page dictionary first, so a page-level key hides an application-level one
		/// with the same name; returns null when neither dictionary has the key.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
			{
				return value;
			}
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
			{
				return appValue;
			}
			return null;
		}

		private DataTemplate CreateDirectionItemTemplate()
		{
			// The factory runs once per generated item view, so the resource lookup and every
			// element below are repeated for each item rather than shared.
			return new DataTemplate(() =>
			{
				// The as cast yields null when the key is missing or holds something other than an
				// IValueConverter, and the visibility bindings below then carry no converter.
				var hasDataConverter = FindStaticResource("HasDataConverter") as IValueConverter;

				// Star weights 0.8 and 0.2 split the width 4:1; for 400 units of width that is
				// about 320 for the points and 80 for tolls, less column spacing.
				var root = new Grid
				{
					Margin = new Thickness(0, 0, 0, 15),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) }
					}
				};

				// The Auto rows hug the start and end rows, and the Star row between them holds
				// the connecting line.
				var pointsGrid = new Grid
				{
					RowSpacing = 0,
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Star },
						new RowDefinition { Height = GridLength.Auto }
					}
				};

				// Start point
				var startLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
				Grid.SetRow(startLayout, 0);
				// The start row is shown or hidden by the converter's result for the item's Start
				// value.
				startLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Start", converter: hasDataConverter));

				var startIconLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
				startIconLayout.Children.Add(new CachedImage
				{
					HeightRequest = 26,
					HorizontalOptions = LayoutOptions.Center,
					Source = "ic_bot_direction.png",
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 26
				});
				startLayout.Children.Add(startIconLayout);

				var startNameLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center
				};
				var startNameLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					TextTransform = TextTransform.Uppercase
				};
				startNameLabel.SetBinding(Label.TextProperty, new Binding("Start.Name"));
				startNameLayout.Children.Add(startNameLabel);
				startLayout.Children.Add(startNameLayout);
				pointsGrid.Children.Add(startLayout);

				// Connecting line
				var line = new BoxView
				{
					HeightRequest = 10,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					StyleClass = new List<string> { "SlimLine" },
					WidthRequest = 1
				};
				Grid.SetRow(line, 1);
				// The line and the end row share the same End-based condition, so they are always
				// shown or hidden together.
				line.SetBinding(VisualElement.IsVisibleProperty, new Binding("End", converter: hasDataConverter));
				pointsGrid.Children.Add(line);

				// End point
				var endLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
				Grid.SetRow(endLayout, 2);
				endLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("End", converter: hasDataConverter));

				var endIconLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
				endIconLayout.Children.Add(new CachedImage
				{
					HeightRequest = 26,
					HorizontalOptions = LayoutOptions.Center,
					Source = "ic_bot_direction.png",
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 26
				});
				endLayout.Children.Add(endIconLayout);

				var endNameLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center
				};
				var endNameLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Start,
					HorizontalTextAlignment = TextAlignment.Start,
					TextTransform = TextTransform.Uppercase
				};
				endNameLabel.SetBinding(Label.TextProperty, new Binding("End.Name"));
				endNameLayout.Children.Add(endNameLabel);
				endLayout.Children.Add(endNameLayout);
				pointsGrid.Children.Add(endLayout);

				// No column is set here, so the points grid stays in column 0 by default.
				root.Children.Add(pointsGrid);

				// Tolls
				var tollsLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.EndAndExpand,
					Orientation = StackOrientation.Horizontal
				};
				Grid.SetColumn(tollsLayout, 1);

				var tollsInnerLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.Center
				};
				var tollsLabel = new Label
				{
					HorizontalOptions = LayoutOptions.End,
					HorizontalTextAlignment = TextAlignment.End
				};
				// C0 formats as currency with no decimals in the current culture, e.g. 12.4
				// becomes "$12" under en-US.
				tollsLabel.SetBinding(Label.TextProperty, new Binding("Tolls", stringFormat: "{0:C0}"));
				tollsInnerLayout.Children.Add(tollsLabel);
				tollsLayout.Children.Add(tollsInnerLayout);
				root.Children.Add(tollsLayout);

				return root;
			});
		}
	}
}
