/*
 * Builds, in code, the view for one delivery entry. The view has a box icon, a column with the
 * date, address, note and a horizontal strip of images, and edit and delete buttons, followed by a
 * separator line. Converters and colours come from FindResource, which checks the page's resources
 * before the application's. Most values bind to the entry's own BindingContext. The two button
 * commands are read from the BindingContext of listview and receive the entry itself.
 */
using System.Collections.Generic;
using BriviRel.Core.Controls;
using FFImageLoading.Forms;
using Sharpnado.MaterialFrame;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
	public partial class ListDeliveryPhotoPage : ContentPage
	{
		/// <summary>
		/// Looks up a resource, checking the page's own dictionary first so that a page-level entry
		/// overrides an application-wide one with the same key.
		/// </summary>
		private object FindResource(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
			{
				return value;
			}
			// Falls back to the application dictionary's indexer, so a key missing from both
			// dictionaries is not returned as null.
			return Application.Current.Resources[key];
		}

		/// <summary>
		/// Builds a new view tree on each call, so every entry gets its own controls. The bindings
		/// have no source of their own and resolve against whatever entry the view is bound to.
		/// </summary>
		private View CreateDeliveryItemView()
		{
			var boxIcon = new CachedImage
			{
				HeightRequest = 20,
				WidthRequest = 20,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Source = "ic_box.png"
			};
			Grid.SetColumn(boxIcon, 0);

			var dateLabel = new Label
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start
			};
			// The date text passes through the DateTimeConverter resource. The cast assumes that
			// resource implements IValueConverter.
			dateLabel.SetBinding(Label.TextProperty, new Binding("DeliveryDate", converter: (IValueConverter)FindResource("DateTimeConverter")));

			var addressLabel = new Label
			{
				FontSize = 12,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start
			};
			addressLabel.SetBinding(Label.TextProperty, new Binding("Address"));

			var noteLabel = new Label
			{
				FontSize = 12,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start
			};
			noteLabel.SetBinding(Label.TextProperty, new Binding("Note"));

			var textStack = new StackLayout { Spacing = 5 };
			textStack.Children.Add(dateLabel);
			textStack.Children.Add(addressLabel);
			textStack.Children.Add(noteLabel);

			// Shows the entry's image list sideways in a fixed 80-unit-high strip. Each image
			// entry is built by CreateDeliveryImageItemView. A transparent selection colour keeps
			// tapped images from being highlighted.
			var imageList = new SfListView
			{
				AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.DynamicHeight,
				HeightRequest = 80,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ItemSpacing = new Thickness(0, 0, 10, 0),
				Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal,
				SelectionBackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.FillAndExpand,
				ItemTemplate = new DataTemplate(CreateDeliveryImageItemView)
			};
			Grid.SetRow(imageList, 2);
			imageList.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListImageUrl"));

			var contentStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Spacing = 10
			};
			Grid.SetColumn(contentStack, 1);
			contentStack.Children.Add(textStack);
			contentStack.Children.Add(imageList);

			var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			// The entry's BindingContext is the delivery entry, which does not hold the command.
			// This binding therefore reads EditDeliveryPhotoCommand from the BindingContext of
			// listview.
			editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditDeliveryPhotoCommand", source: listview));
			// "." passes the whole bound entry as the parameter, so the command knows which
			// delivery was tapped.
			editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

			var editIcon = new IconView
			{
				Foreground = (Color)FindResource("TextPrimaryColor"),
				HeightRequest = 13,
				WidthRequest = 13,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			editIcon.SetValue(IconView.SourceProperty, "ic_handing.png");

			var editFrame = new MaterialFrame
			{
				Padding = new Thickness(0),
				CornerRadius = 13,
				HasShadow = false,
				HeightRequest = 26,
				WidthRequest = 26,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				LightThemeBackgroundColor = (Color)FindResource("TextPlaceHolderColor"),
				Content = editIcon
			};
			editFrame.GestureRecognizers.Add(editTap);

			var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteDeliveryPhotoCommand", source: listview));
			deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

			var deleteIcon = new IconView
			{
				Foreground = (Color)FindResource("TextPrimaryColor"),
				HeightRequest = 13,
				WidthRequest = 13,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			deleteIcon.SetValue(IconView.SourceProperty, "ic_delete.png");

			var deleteFrame = new MaterialFrame
			{
				Padding = new Thickness(0),
				CornerRadius = 13,
				HasShadow = false,
				HeightRequest = 26,
				WidthRequest = 26,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				LightThemeBackgroundColor = (Color)FindResource("TextPlaceHolderColor"),
				Content = deleteIcon
			};
			// Only the delete button is hidden per entry, driven by IsShowDeleteBtn. The edit
			// button is always shown.
			deleteFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowDeleteBtn"));
			deleteFrame.GestureRecognizers.Add(deleteTap);

			var buttonStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 10,
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			Grid.SetColumn(buttonStack, 2);
			buttonStack.Children.Add(editFrame);
			buttonStack.Children.Add(deleteFrame);

			// The Auto, Star and Auto columns give the icon and the buttons only the width they
			// need. The text and image column takes the remaining width between them.
			var grid = new Grid
			{
				ColumnSpacing = 10,
				ColumnDefinitions = new ColumnDefinitionCollection
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				}
			};
			grid.Children.Add(boxIcon);
			grid.Children.Add(contentStack);
			grid.Children.Add(buttonStack);

			var separator = new BoxView
			{
				StyleClass = new List<string> { "SlimLine" }
			};

			// The 15-unit bottom margin and spacing keep the separator and the next entry apart.
			var itemRoot = new StackLayout
			{
				Margin = new Thickness(0, 0, 0, 15),
				Spacing = 15
			};
			itemRoot.Children.Add(grid);
			itemRoot.Children.Add(separator);
			return itemRoot;
		}
	}
}
