/*
 * Builds the support page's layout in code, with its styles, a blue header, a guide card, a button
 * footer and a not-found overlay. Each text comes from a view-model binding or from Translate. The
 * guide HTML shows in a label on iOS and in a web view on Android.
 */
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using FFImageLoading.Svg.Forms;
using Prism.Mvvm;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
	public partial class SupportFeePage : ContentPage
	{
		/// <summary>
		/// Later children of the same grid cell draw on top, so notFoundView covers mainGrid and
		/// disconnectStack covers the footer buttons when each is visible.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new ResourceDictionary();
			resources.Add("LabelNaviga", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
					new Setter { Property = Label.FontSizeProperty, Value = 18.0 },
					new Setter { Property = Label.FontFamilyProperty, Value = "Lobster-Regular" }
				}
			});
			resources.Add("Text14B", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
					new Setter { Property = Label.FontSizeProperty, Value = 14.0 },
					new Setter { Property = Label.FontFamilyProperty, Value = "myFontFamilyBold" }
				}
			});
			resources.Add("Text14", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontSizeProperty, Value = 14.0 }
				}
			});
			resources.Add("Text16B", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
					new Setter { Property = Label.FontSizeProperty, Value = 16.0 },
					new Setter { Property = Label.FontFamilyProperty, Value = "myFontFamilyBold" }
				}
			});
			resources.Add("Text16", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontSizeProperty, Value = 16.0 }
				}
			});
			resources.Add("Text18B", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
					new Setter { Property = Label.FontSizeProperty, Value = 18.0 },
					new Setter { Property = Label.FontFamilyProperty, Value = "myFontFamilyBold" }
				}
			});
			resources.Add("Text20B", new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
					new Setter { Property = Label.FontSizeProperty, Value = 20.0 },
					new Setter { Property = Label.FontFamilyProperty, Value = "myFontFamilyBold" }
				}
			});
			Resources = resources;

			this.SetBinding(TitleProperty, "Title");
			SetValue(ViewModelLocator.AutowireViewModelProperty, true);
			SetValue(NavigationPage.BackButtonTitleProperty, "");

			var headerBlue = Color.FromHex("#0474D8");

			// Main content
			var mainGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,*")
			};
			mainGrid.SetDynamicResource(BackgroundColorProperty, "WhiteColor");

			var headerStack = new StackLayout
			{
				BackgroundColor = headerBlue,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(headerStack, 0);
			var headerLabel = new Label
			{
				Margin = new Thickness(0, 10, 0, 10),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			headerLabel.SetDynamicResource(StyleProperty, "Text16B");
			headerLabel.SetBinding(Label.TextProperty, "Data.Name");
			headerLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
			headerStack.Children.Add(headerLabel);
			mainGrid.Children.Add(headerStack);

			var bodyStack = new StackLayout
			{
				Padding = new Thickness(20, 0, 20, 0),
				Spacing = 30
			};
			Grid.SetRow(bodyStack, 1);

			var checkStack = new StackLayout { Spacing = 20 };
			var checkLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center
			};
			checkLabel.SetDynamicResource(StyleProperty, "Text16B");
			checkLabel.Text = Translate("SupportClient_Label_TextPleaseCheckYourVehicle");
			checkLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
			checkStack.Children.Add(checkLabel);
			checkStack.Children.Add(new BoxView
			{
				StyleClass = new List<string> { "SlimLine" },
				VerticalOptions = LayoutOptions.FillAndExpand
			});
			bodyStack.Children.Add(checkStack);

			var questionStack = new StackLayout { Orientation = StackOrientation.Horizontal };
			var infoIcon = new IconView
			{
				HeightRequest = 40,
				WidthRequest = 40,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			infoIcon.SetValue(IconView.ForegroundProperty, Color.FromHex("#E63C2B"));
			infoIcon.SetValue(IconView.SourceProperty, "ic_info_outline_white.png");
			questionStack.Children.Add(infoIcon);
			var questionLabel = new Label { VerticalOptions = LayoutOptions.Center };
			questionLabel.SetDynamicResource(StyleProperty, "Text16B");
			questionLabel.SetBinding(Label.TextProperty, "SupportContent.Questions");
			questionStack.Children.Add(questionLabel);
			bodyStack.Children.Add(questionStack);

			var guideCard = new Xamarin.Forms.PancakeView.PancakeView
			{
				Padding = new Thickness(15),
				BackgroundColor = Color.FromHex("#DCFDFF"),
				CornerRadius = new CornerRadius(10),
				HeightRequest = 200
			};
			var guideStack = new StackLayout { Spacing = 15 };

			var guideTitleGrid = new Grid
			{
				ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("50,*")
			};
			var supportIcon = new IconView
			{
				HeightRequest = 25,
				WidthRequest = 25,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(supportIcon, 0);
			supportIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
			supportIcon.SetValue(IconView.SourceProperty, "ic_fixsupport_.png");
			guideTitleGrid.Children.Add(supportIcon);
			var guideTitleLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontFamily = "Lobster-Regular",
				FontSize = 16,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(guideTitleLabel, 1);
			guideTitleLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
			guideTitleLabel.FormattedText = new FormattedString
			{
				Spans = { new Span { Text = Translate("SupportClient_Label_PerformSendSupport") } }
			};
			guideTitleGrid.Children.Add(guideTitleLabel);
			guideStack.Children.Add(guideTitleGrid);

			var guideLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				TextType = TextType.Html,
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsVisible = Device.RuntimePlatform == Device.iOS
			};
			guideLabel.SetBinding(Label.TextProperty, "SupportContent.Guides");
			guideStack.Children.Add(guideLabel);

			var guideSource = new HtmlWebViewSource();
			guideSource.SetBinding(HtmlWebViewSource.HtmlProperty, "SupportContent.Guides");
			var guideWebView = new WebView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				IsVisible = Device.RuntimePlatform == Device.Android,
				Source = guideSource
			};
			guideStack.Children.Add(guideWebView);

			guideCard.Content = guideStack;
			bodyStack.Children.Add(guideCard);
			mainGrid.Children.Add(bodyStack);

			var footerGrid = new Grid();
			Grid.SetRow(footerGrid, 2);

			var footerStack = new StackLayout
			{
				HeightRequest = 60,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 10,
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			var footerLine = new BoxView
			{
				HeightRequest = 1,
				StyleClass = new List<string> { "SlimLine" }
			};
			Grid.SetColumn(footerLine, 1);
			footerStack.Children.Add(footerLine);

			var buttonGrid = new Grid
			{
				Padding = new Thickness(20, 0, 20, 0),
				ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("0.5*,0.5*"),
				ColumnSpacing = 10,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			var closeButton = new SfButton();
			Grid.SetColumn(closeButton, 0);
			closeButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
			closeButton.SetBinding(SfButton.CommandProperty, "BackPageCommand");
			closeButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(20));
			closeButton.Text = Translate("SupportClient_Button_Close");
			buttonGrid.Children.Add(closeButton);

			var sendButton = new SfButton();
			Grid.SetColumn(sendButton, 1);
			sendButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
			sendButton.SetBinding(SfButton.CommandProperty, "PushMessageSuportPageCommand");
			sendButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(20));
			sendButton.Text = Translate("SupportClient_Button_Text_EnterSupport");
			buttonGrid.Children.Add(sendButton);

			footerStack.Children.Add(buttonGrid);
			footerGrid.Children.Add(footerStack);

			var disconnectStack = new StackLayout
			{
				HeightRequest = 60,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			disconnectStack.SetDynamicResource(BackgroundColorProperty, "WhiteColor");
			disconnectStack.SetBinding(IsVisibleProperty, "IsSupportDisconnectView");
			disconnectStack.Children.Add(new BoxView
			{
				StyleClass = new List<string> { "SlimLine" },
				VerticalOptions = LayoutOptions.StartAndExpand
			});
			var disconnectCloseButton = new SfButton
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				WidthRequest = 200
			};
			disconnectCloseButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
			disconnectCloseButton.SetBinding(SfButton.CommandProperty, "BackPageCommand");
			disconnectCloseButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(20));
			disconnectCloseButton.Text = Translate("SupportClient_Button_Close");
			disconnectStack.Children.Add(disconnectCloseButton);
			footerGrid.Children.Add(disconnectStack);

			mainGrid.Children.Add(footerGrid);

			// Not found view
			var notFoundView = new ContentView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			notFoundView.SetDynamicResource(BackgroundColorProperty, "WhiteColor");
			notFoundView.SetBinding(IsVisibleProperty, "MessageData");

			var notFoundGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,*")
			};
			notFoundGrid.SetDynamicResource(BackgroundColorProperty, "WhiteColor");

			var notFoundHeader = new StackLayout
			{
				BackgroundColor = headerBlue,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(notFoundHeader, 0);
			var notFoundHeaderLabel = new Label
			{
				Margin = new Thickness(0, 10, 0, 10),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			notFoundHeaderLabel.SetDynamicResource(StyleProperty, "Text16B");
			notFoundHeaderLabel.SetBinding(Label.TextProperty, "NamePage");
			notFoundHeaderLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
			notFoundHeader.Children.Add(notFoundHeaderLabel);
			notFoundGrid.Children.Add(notFoundHeader);

			var notFoundBody = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(notFoundBody, 1);
			notFoundBody.SetDynamicResource(BackgroundColorProperty, "WhiteColor");
			var notFoundImage = new SvgCachedImage
			{
				Margin = new Thickness(0),
				HeightRequest = 200,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 200
			};
			notFoundImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoItem.svg"));
			notFoundBody.Children.Add(notFoundImage);
			var notFoundLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center
			};
			notFoundLabel.Text = Translate("ListVehicle_Label_NotFound");
			notFoundBody.Children.Add(notFoundLabel);
			notFoundGrid.Children.Add(notFoundBody);

			var notFoundFooter = new StackLayout
			{
				HeightRequest = 60,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 0,
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetRow(notFoundFooter, 2);
			notFoundFooter.Children.Add(new BoxView
			{
				StyleClass = new List<string> { "SlimLine" },
				VerticalOptions = LayoutOptions.StartAndExpand
			});
			var notFoundCloseButton = new SfButton
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				WidthRequest = 200
			};
			notFoundCloseButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
			notFoundCloseButton.SetBinding(SfButton.CommandProperty, "BackPageCommand");
			notFoundCloseButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(20));
			notFoundCloseButton.Text = Translate("SupportClient_Button_Close");
			notFoundFooter.Children.Add(notFoundCloseButton);
			notFoundGrid.Children.Add(notFoundFooter);

			notFoundView.Content = notFoundGrid;

			var rootGrid = new Grid();
			rootGrid.Children.Add(mainGrid);
			rootGrid.Children.Add(notFoundView);
			Content = rootGrid;
		}

		private static string Translate(string key)
		{
			// Runs the XAML translate extension directly, with no service provider, so the
			// localized text can be set from code.
			return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
		}
	}
}
