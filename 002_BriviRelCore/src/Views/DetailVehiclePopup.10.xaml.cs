namespace BriviRel.Core.Views
{
	using System.Collections.Generic;
	using FFImageLoading.Forms;
	using Rg.Plugins.Popup.Pages;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.PancakeView;

	public partial class DetailVehiclePopup : PopupPage
	{
		private DataTemplate CreateFeatureItemTemplate()
		{
			// The factory runs once per created cell, so every list item gets its own views and
			// shadow instance.
			return new DataTemplate(() =>
			{
				var stack = new StackLayout
				{
					Margin = new Thickness(0),
					Spacing = 10
				};

				var badge = new PancakeView
				{
					Padding = new Thickness(0),
					CornerRadius = new CornerRadius(25),
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				// Dynamic resources follow later changes to "WhiteColor" and "ShadowColor", such
				// as a theme switch, without rebuilding the cell.
				badge.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

				var shadow = new DropShadow
				{
					BlurRadius = 3f,
					Opacity = 0.1f,
					Offset = new Point(0, 2)
				};
				((IDynamicResourceHandler)shadow).SetDynamicResource(DropShadow.ColorProperty, "ShadowColor");
				badge.Shadow = shadow;

				var icon = new CachedImage
				{
					Margin = new Thickness(10),
					HeightRequest = 30,
					WidthRequest = 30,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				// If the converter key is missing, the cast yields null and the binding passes
				// IconMobile to the image source unconverted.
				icon.SetBinding(CachedImage.SourceProperty,
					new Binding("IconMobile", converter: FindStaticResource("AddRootImageConverter") as IValueConverter));
				badge.Content = icon;
				stack.Children.Add(badge);

				var name = new Label
				{
					Margin = new Thickness(15, 0, 15, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.TailTruncation,
					MaxLines = 2,
					StyleClass = new List<string> { "IconText" }
				};
				name.SetBinding(Label.TextProperty, new Binding("NameByCulture"));
				stack.Children.Add(name);

				// Returned as a ViewCell, so the template is meant for a ListView rather than a
				// CollectionView.
				return new ViewCell { View = stack };
			});
		}

		/// <summary>
		/// Looks up the page's own resources first, then the application's, so a page-level entry
		/// overrides an app-wide one with the same key; returns null when neither holds the key.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return value;
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
