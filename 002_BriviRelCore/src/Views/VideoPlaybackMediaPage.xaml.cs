/*
 * Switches a video page between a portrait layout and a full-screen media layout as the device
 * orientation changes. An OrientationAware helper receives each allocated size from
 * OnSizeAllocated and reports the current orientation. On Android the layout follows
 * Page_SizeChanged, while on iOS it follows the helper's OnOrientationChanged event, subscribed
 * only while the page is showing. In landscape, tapping the player toggles the controls, and they
 * hide themselves five seconds after entering full screen.
 */
using System;
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPlaybackMediaPage : ContentPage
    {
        public VideoPlaybackMediaPage()
        {
            InitializeComponent();
            // Layout has not run yet, so these sizes are provisional; real sizes reach the helper
            // through OnSizeAllocated.
            Orientation = new OrientationAware(Width, Height);
        }
        
        public OrientationAware Orientation { get; set; }
        

        /// <summary>
        /// Only Android acts here; iOS reacts through OrientChanged instead, so the layout switch
        /// never runs twice on one platform.
        /// </summary>
        private void Page_SizeChanged(object sender, EventArgs e)
        {
           if(DeviceInfo.Platform == DevicePlatform.Android)
            {
                if(Orientation.Orientation == DisplayOrientation.Landscape)
                {
                    FullScreenMedia();
                }
                else
                {
                    PortraitScreen();
                }
            }
        }

        private void OrientationOnOnOrientationChanged(object sender, OrientationAware.PageOrientationEventArgs e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            OrientChanged(e.Orientation);
        }

        private void OrientChanged(DisplayOrientation orientation)
        {
            // Layout changes are queued onto the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                switch (orientation)
                {
                    // An unknown orientation falls through to the portrait layout.
                    case DisplayOrientation.Unknown:
                    case DisplayOrientation.Portrait:
                    {
                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            PortraitScreen();
                        }
                        break;
                    }
                    case DisplayOrientation.Landscape:
                    {
                        if (DeviceInfo.Platform == DevicePlatform.iOS)
                        {
                            FullScreenMedia();
                        }
                        break;
                    }
                }
            });
        }
        
        private void FullScreenMedia()
        {
            // Content and media stretch across both grid rows, taking the row that the header
            // leaves empty.
            Grid.SetRowSpan(content, 2);
            header.IsVisible = false;
            boxcontrol.IsVisible = true;
            boxInfo.IsVisible = false;
            Grid.SetRowSpan(boxmedia, 2);
            
            // The player takes root's size as measured at this moment.
            player.WidthRequest = root.Width;
            player.HeightRequest = root.Height;
            
            // The controls shown above vanish after five seconds unless already hidden.
            AnimateBoxControl();
        }

        private void PortraitScreen()
        {
            boxcontrol.IsVisible = false;
            boxInfo.IsVisible = true;
            header.IsVisible = true;
			Grid.SetRowSpan(content, 1);
            Grid.SetRowSpan(boxmedia, 1);
           
            // The player shrinks back to the media box's current size.
            player.WidthRequest = boxmedia.Width;
            player.HeightRequest = boxmedia.Height;
        }

        private void Player_Tapped(object sender, EventArgs e)
        {
            // In portrait, taps do nothing and the controls stay hidden.
            if (Orientation.Orientation == DisplayOrientation.Landscape)
            {
                if (boxcontrol.IsVisible)
                {
                    boxcontrol.IsVisible = false;
                }
                else
                {
                    boxcontrol.IsVisible = true;
                }
            }
        }
        
        private void AnimateBoxControl()
        {
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (boxcontrol.IsVisible)
                {
                    boxcontrol.IsVisible = false;
                }

                // Returning false stops the timer, so it fires only once.
                return false;
            });
        }
        
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The base runs first, then the helper sees the new size and may raise its orientation
            // event.
            Orientation.OnSizeAllocated(width, height);
        }

        protected override void OnAppearing()
        {
            // Subscribing here and removing the handler in OnDisappearing keeps a hidden page from
            // reacting and prevents duplicate handlers.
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
            // Returning true marks the back press as handled, so the back button does not leave
            // this page.
            return true;
        }
    }
}
