/*
 * Builds the replay page's view tree in code: a title bar, a black player area bound to
 * CameraPlayer with loading, error and plate overlays, and an info panel with control icons below.
 */
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Utilities;
using FFImageLoading.Forms;
using LibVLCSharp.Forms.Shared;
using Prism.Navigation;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.PopupLayout;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace BriviRel.Core.Views
{
	public partial class VideoPlaybackMediaPage : ContentPage
	{
		private VideoPlaybackMediaPage root;
		private Grid header;
		private Grid content;
		private Grid boxmedia;
		private Frame player;
		private VideoView cam;
		private Label lblErr;
		private StackLayout boxInfo;
		/// <summary>
		/// A second control bar with the same command bindings, hidden at first, that shares row 0
		/// of content with the player layout.
		/// </summary>
		private StackLayout boxcontrol;

		void InitializeComponent()
		{
			var chanelNameConverter = new CameraChanelNameConverter();
			var playStopIconConverter = new CameraPlayStopIconConverter();
			Resources = new ResourceDictionary
			{
				{ "CameraChanelNameConverter", chanelNameConverter },
				{ "CameraPlayStopIconConverter", playStopIconConverter }
			};

			var whiteColor = (Color)Application.Current.Resources["WhiteColor"];
			var blackColor = (Color)Application.Current.Resources["BlackColor"];
			var barColor = Color.FromHex("#2F3542");

			root = this;
			this.SetBinding(TitleProperty, "Title");
			BackgroundColor = whiteColor;
			NavigationPage.SetHasNavigationBar(this, false);
			SizeChanged += Page_SizeChanged;

			IconView CreateControlIcon(string commandPath)
			{
				var icon = new IconView
				{
					Foreground = whiteColor,
					HeightRequest = 20,
					WidthRequest = 20
				};
				var tap = new TapGestureRecognizer();
				tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
				icon.GestureRecognizers.Add(tap);
				return icon;
			}

			FlexLayout CreateControlBar()
			{
				var playStopIcon = CreateControlIcon("TogglePlayStopCommand");
				playStopIcon.SetBinding(IconView.SourceProperty, new Binding("CameraPlayer.IsPlaying", converter: playStopIconConverter));

				var volumeIcon = CreateControlIcon("ToggleVolumeCommand");
				volumeIcon.Source = "ic_volumespeaker.png";

				var screenShotIcon = CreateControlIcon("TakeScreenShotCommand");
				screenShotIcon.Source = "ic_camera.png";

				var fullScreenIcon = CreateControlIcon("FullScreenCommand");
				fullScreenIcon.Source = "ic_fullscreen.png";

				var uploadIcon = CreateControlIcon("UploadCameraCommand");
				uploadIcon.Source = "ic_cloud_upload.png";

				return new FlexLayout
				{
					Padding = new Thickness(0),
					AlignItems = FlexAlignItems.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					JustifyContent = FlexJustify.SpaceAround,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Children = { playStopIcon, volumeIcon, screenShotIcon, fullScreenIcon, uploadIcon }
				};
			}

			CachedImage CreateInfoImage(string file)
			{
				return new CachedImage
				{
					HeightRequest = 20,
					Source = file,
					WidthRequest = 20
				};
			}

			Label CreateInfoLabel(string textPath)
			{
				var label = new Label
				{
					FontSize = 15,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					HorizontalTextAlignment = TextAlignment.Start
				};
				label.SetBinding(Label.TextProperty, textPath);
				return label;
			}

			// Title bar
			var closeIcon = new IconView
			{
				Source = "ic_close.png",
				StyleClass = new List<string> { "TopIconView" }
			};
			var closeTap = new TapGestureRecognizer();
			closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ClosePageCommand");
			closeIcon.GestureRecognizers.Add(closeTap);

			var closeStack = new StackLayout
			{
				Margin = new Thickness(0),
				HorizontalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal,
				Spacing = 8,
				VerticalOptions = LayoutOptions.EndAndExpand,
				Children = { closeIcon }
			};
			Grid.SetColumn(closeStack, 0);

			var titleLabel = new Label
			{
				FontSize = 16,
				HorizontalOptions = LayoutOptions.Center,
				Text = "Xem lại video",
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetColumnSpan(titleLabel, 3);

			header = new Grid
			{
				Margin = new Thickness(0),
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Star },
					new ColumnDefinition { Width = GridLength.Auto }
				},
				StyleClass = new List<string> { "TitleBarGrid" },
				Children = { closeStack, titleLabel }
			};
			Grid.SetRow(header, 0);

			// Video player
			cam = new VideoView { InputTransparent = true };
			cam.SetBinding(VideoView.MediaPlayerProperty, "CameraPlayer.Player");

			var plateOverlay = new Label
			{
				Margin = new Thickness(5),
				FontSize = 10,
				HorizontalOptions = LayoutOptions.Start,
				TextColor = whiteColor,
				VerticalOptions = LayoutOptions.End
			};
			plateOverlay.SetBinding(Label.TextProperty, "CameraPlayer.VehiclePlate");

			var busyIndicator = new SfBusyIndicator
			{
				AnimationType = AnimationTypes.SingleCircleMaterial,
				EnableAnimation = true,
				HorizontalOptions = LayoutOptions.Center,
				TextColor = whiteColor,
				VerticalOptions = LayoutOptions.Center,
				ViewBoxHeight = 30,
				ViewBoxWidth = 30,
				Duration = 0.8f
			};
			busyIndicator.SetBinding(SfBusyIndicator.TitleProperty, "CameraPlayer.TitleLoading");
			busyIndicator.SetBinding(SfBusyIndicator.IsBusyProperty, "CameraPlayer.IsLoading");

			var reloadIcon = new IconView
			{
				Foreground = whiteColor,
				HeightRequest = 25,
				Source = "ic_reload",
				WidthRequest = 25
			};

			lblErr = new Label
			{
				FontSize = 13,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				MaxLines = 2,
				TextColor = whiteColor,
				TextType = TextType.Text
			};
			lblErr.SetBinding(Label.TextProperty, "CameraPlayer.ErrorMessenger");

			var reloadTap = new TapGestureRecognizer();
			reloadTap.SetBinding(TapGestureRecognizer.CommandProperty, "ReLoadCameraCommand");
			reloadTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "CameraPlayer");

			var errorStack = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Children = { reloadIcon, lblErr }
			};
			errorStack.SetBinding(VisualElement.IsVisibleProperty, "CameraPlayer.IsError");
			errorStack.GestureRecognizers.Add(reloadTap);

			var mediaGrid = new Grid
			{
				Padding = new Thickness(0),
				BackgroundColor = blackColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = { cam, plateOverlay, busyIndicator, errorStack }
			};

			var playerTap = new TapGestureRecognizer();
			playerTap.Tapped += Player_Tapped;

			player = new Frame
			{
				Padding = new Thickness(1),
				BackgroundColor = blackColor,
				CornerRadius = 0,
				HasShadow = false,
				IsClippedToBounds = true,
				Content = mediaGrid
			};
			player.GestureRecognizers.Add(playerTap);

			boxmedia = new Grid
			{
				BackgroundColor = whiteColor,
				Children = { player }
			};
			Grid.SetRow(boxmedia, 0);

			// Information below the player
			var infoControlBar = CreateControlBar();
			Grid.SetRow(infoControlBar, 0);

			var controlBarStack = new StackLayout
			{
				Padding = new Thickness(10),
				BackgroundColor = barColor,
				Children = { infoControlBar }
			};

			var plateLabel = new Label { FontSize = 15 };
			plateLabel.SetBinding(Label.TextProperty, "CameraPlayer.VehiclePlate");

			var plateStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { CreateInfoImage("car_blue.png"), plateLabel }
			};

			var channelStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { CreateInfoImage("ic_greencamera.png"), CreateInfoLabel("CameraPlayer.ChannelName") }
			};

			var plateChannelStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 10,
				Children = { plateStack, channelStack }
			};

			var timeStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { CreateInfoImage("ic_blueclock.png"), CreateInfoLabel("CameraPlayer.CurrentTime") }
			};

			var addressStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Children = { CreateInfoImage("ic_redlocation.png"), CreateInfoLabel("CameraPlayer.CurrentAddress") }
			};

			var detailStack = new StackLayout
			{
				Padding = new Thickness(10),
				Spacing = 10,
				Children = { plateChannelStack, timeStack, addressStack }
			};

			boxInfo = new StackLayout
			{
				BackgroundColor = Color.White,
				Spacing = 0,
				VerticalOptions = LayoutOptions.Start,
				Children = { controlBarStack, detailStack }
			};
			Grid.SetRow(boxInfo, 1);

			var mediaLayout = new Grid
			{
				BackgroundColor = whiteColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowDefinitions =
				{
					new RowDefinition { Height = 300 },
					new RowDefinition { Height = GridLength.Star }
				},
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = { boxmedia, boxInfo }
			};
			Grid.SetRow(mediaLayout, 0);

			// Controls shown in full screen
			boxcontrol = new StackLayout
			{
				Padding = new Thickness(10),
				BackgroundColor = barColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false,
				VerticalOptions = LayoutOptions.End,
				Children = { CreateControlBar() }
			};
			Grid.SetRow(boxcontrol, 0);

			content = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = { mediaLayout, boxcontrol }
			};
			Grid.SetRow(content, 1);

			Content = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Star }
				},
				RowSpacing = 0,
				Children = { header, content }
			};
		}
	}
}
