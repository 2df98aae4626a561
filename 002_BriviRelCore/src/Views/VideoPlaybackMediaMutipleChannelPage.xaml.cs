/*
 * Sizes the tiles of a multi-camera playback page so they share the media area. The page reads its
 * view model from BindingContext in OnAppearing, and the view model's CameraPlayers items take the
 * computed Width and Height. Tiles are resized when the list gets a new ItemsSource, when the page
 * size changes on Android, and when orientation changes on iOS. OrientationAware is fed every size
 * allocation and raises OnOrientationChanged, which switches between the portrait layout (info box
 * and navigation bar shown) and the landscape layout (media spans three grid rows). In full-screen
 * mode the selected tile takes the root element's size and every other tile collapses to zero.
 */
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels.Camera.PlaybackVideo;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPlaybackMediaMutipleChannelPage : ContentPage
    {
        /// <summary>
        /// Tracks the page's orientation from the sizes passed to OnSizeAllocated and raises
        /// OnOrientationChanged when it changes.
        /// </summary>
        public OrientationAware Orientation { get; set; }

        VideoPlaybackMediaMutipleChannelViewModel vm;
        public VideoPlaybackMediaMutipleChannelPage()
        {
            InitializeComponent();
            // Keeps content inside the iOS safe area so it is not drawn under the notch or home
            // indicator.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            // Width and Height are not laid out yet at this point, so the real sizes reach the
            // tracker later through OnSizeAllocated.
            Orientation = new OrientationAware(Width, Height);
            // Subscribed here rather than in OnAppearing, so ItemsSource changes are caught from
            // construction onward.
            listView.PropertyChanged += ListView_PropertyChanged;
        }

        private void Page_SizeChanged(object sender, EventArgs e)
        {
            // On Android, tiles are resized here after the size settles. iOS does the same work
            // inside OrientChanged.
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                if (Orientation.Orientation == DisplayOrientation.Landscape)
                {
                    // A tile is shown full screen only when the rotated grid is off. With IsRotate
                    // set, the rotated grid is rebuilt instead.
                    if (vm.IsMediaFullScreen && !vm.IsRotate)
                    {
                        FullScreenMedia();
                    }
                    else if (vm.IsRotate)
                    {
                        AdjustSquareDimensionsRotate();
                    }
                }
                else
                {
                    AdjustSquareDimensions();
                }
            }
        }

        private void ListView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemsSource")
            {
                // Deferred to the main thread so the resize runs after the new item source has
                // been applied.
                Device.BeginInvokeOnMainThread(() =>
                {
                    AdjustSquareDimensions();
                });
            }
        }

        private void SfChart_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Series")
            {

            }
        }
        /// <summary>
        /// Splits the media box into one row for up to two cameras and into two columns otherwise,
        /// with the number of rows rounded up. Example: 5 cameras in a 400-wide page with a
        /// 600-high box gives (5+1)/2 = 3 rows, height floor(600/3) = 200, and width floor(400/2) -
        /// 2 = 198.
        /// </summary>
        public void AdjustSquareDimensions()
        {
            int countRow = 2;
            // Returns early until layout has produced sizes and OnAppearing has set vm.
            if (Width <= 0 || boxmedia.Height <= 0 || countRow <= 0 || vm == null)
            {
                return;
            }
            var listCamera = vm.CameraPlayers;

            if (listCamera != null && listCamera.Count > 0)
            {
                double width = 0;
                double height = 0;
                if (listCamera.Count <= 2)
                {
                    countRow = 1;
                    // With one or two cameras they stack in a single column and share the height.
                    // Example: 2 cameras with a 600 box give 300 each, and each tile takes the
                    // full page width minus 2.
                    height = Math.Floor((boxmedia.Height / listCamera.Count) / countRow);
                }
                else
                {
                    countRow = 2;
                    if (listCamera.Count % countRow == 0)
                    {
                        height = Math.Floor(boxmedia.Height / (listCamera.Count / countRow));
                    }
                    else
                    {
                        // Integer division makes (Count + 1) / 2 the rounded-up row count for an
                        // odd number of cameras.
                        height = Math.Floor(boxmedia.Height / ((listCamera.Count + 1) / countRow));
                    }
                }
                width = Math.Floor(Width / countRow);

                foreach (var item in listCamera)
                {
                    item.Width = width - 2;
                    item.Height = height;
                }
            }
        }

        /// <summary>
        /// Rotated version of AdjustSquareDimensions. The box width is divided among ceil(Count /
        /// 2) columns, and the page height is split into two rows. Example: 3 cameras, an 800-wide
        /// box and a 360-high page give width floor(800/2) - 2 = 398 and height 180.
        /// </summary>
        public void AdjustSquareDimensionsRotate()
        {
            int countRow = 2;
            if (Width <= 0 || boxmedia.Height <= 0 || countRow <= 0 || vm == null)
            {
                return;
            }
            var listCamera = vm.CameraPlayers;

            if (listCamera != null && listCamera.Count > 0)
            {
                double width = 0;
                double height = 0;
                if (listCamera.Count <= 2)
                {
                    countRow = 1;
                    width = Math.Floor((boxmedia.Width / listCamera.Count) / countRow);
                }
                else
                {
                    countRow = 2;
                    if (listCamera.Count % countRow == 0)
                    {
                        width = Math.Floor(boxmedia.Width / (listCamera.Count / countRow));
                    }
                    else
                    {
                        width = Math.Floor(boxmedia.Width / ((listCamera.Count + 1) / countRow));
                    }
                }
                height = Math.Floor(Height / countRow);

                foreach (var item in listCamera)
                {
                    item.Width = width - 2;
                    item.Height = height;
                }
            }
        }

        private void OrientationOnOnOrientationChanged(object sender, OrientationAware.PageOrientationEventArgs e)
        {
            // A null argument is rejected because its Orientation property is read on the next
            // line.
            if (e == null) throw new ArgumentNullException(nameof(e));
            OrientChanged(e.Orientation);
        }
        
        private void OrientChanged(DisplayOrientation orientation)
        {
            // Skips the work when the XAML list is not available.
            if (listView == null)
            {
                return;
            }
            // Layout properties are changed on the main thread because the orientation event may
            // not be raised there.
            Device.BeginInvokeOnMainThread(() =>
            {

                switch (orientation)
                {
                    case DisplayOrientation.Portrait:
                    case DisplayOrientation.Unknown:

                        boxInfo.IsVisible = true;
                        NavigationPage.SetHasNavigationBar(this, true);
                        Grid.SetRowSpan(boxmedia, 1);

                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            AdjustSquareDimensions();
                        }
                        break;
                    case DisplayOrientation.Landscape:
                        NavigationPage.SetHasNavigationBar(this, false);
                        boxInfo.IsVisible = false;
                        // In landscape the media box spans three rows, taking the space of the
                        // hidden info box.
                        Grid.SetRowSpan(boxmedia, 3);

                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            if (vm.IsMediaFullScreen && !vm.IsRotate)
                            {
                                FullScreenMedia();
                            }
                            else if (vm.IsRotate)
                            {
                                AdjustSquareDimensionsRotate();
                            }
                        }

                        AnimateBoxControl();
                        break;
                    default:
                        break;
                }
            
            });
        }

        /// <summary>
        /// The selected tile takes the root element's size and every other tile is set to 0 by 0,
        /// so only one player stays visible.
        /// </summary>
        private void FullScreenMedia()
        {
            var listCamera = vm.CameraPlayers;
            if (listCamera != null && listCamera.Count > 0)
            {
                foreach (var item in listCamera)
                {
                    if (!item.IsSelected)
                    {
                        item.Width = 0;
                        item.Height = 0;
                    }
                    else
                    {
                        item.Width = root.Width;
                        item.Height = root.Height;
                    }
                }
            }
        }
        /// <summary>
        /// Acts only while IsRotate is set. Leaving full screen restores the rotated grid.
        /// </summary>
        void FullScreen(object sender, EventArgs e)
        {
            // Toggles IsMediaFullScreen and applies the matching layout before the selected item
            // is told of the new state.
            if (vm.IsRotate)
            {
                if (!vm.IsMediaFullScreen)
                {
                    vm.IsMediaFullScreen = true;
                    FullScreenMedia();
                }
                else
                {
                    vm.IsMediaFullScreen = false;
                    AdjustSquareDimensionsRotate();
                }
                // The selected item receives the state after the toggle.
                vm.SelectedItem.ToggleFullScreen(vm.IsMediaFullScreen);
            }

        }
        private void Player_Tapped(object sender, EventArgs e)
        {
            var orientation = this.Orientation.Orientation;
        }

        private void AnimateBoxControl()
        {
            // The callback returns false, so the timer fires once, after five seconds, and is not
            // repeated.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                return false; // True = Repeat again, False = Stop the timer
            });
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Feeding every allocation to the tracker is what lets it detect orientation changes
            // and raise OnOrientationChanged.
            this.Orientation.OnSizeAllocated(width, height);
        }
        protected override void OnAppearing()
        {
            // vm is assigned only here, so the resize methods that check vm for null do nothing
            // before the page first appears.
            vm = (VideoPlaybackMediaMutipleChannelViewModel)BindingContext;
            vm.page = this;
            // Subscribing on appear and removing the handler on disappear keeps one subscription
            // per visible period, so orientation changes are ignored while the page is hidden.
            Orientation.OnOrientationChanged += OrientationOnOnOrientationChanged;
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Orientation.OnOrientationChanged -= OrientationOnOnOrientationChanged;
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so it does not pop this
            // page.
            return true;
        }



    }
}
