/*
 * Lays out a list of camera video items as a grid sized to the media area and switches the page's
 * layout between portrait and landscape. Page sizes go from OnSizeAllocated into an
 * OrientationAware helper, which raises OnOrientationChanged; the handler shows or hides the
 * control bar, info box, search bar and navigation bar. On iOS that handler also resizes the
 * items, while on Android Page_SizeChanged does the resizing. Sizing writes Width and Height onto
 * each element of the view model's ItemsSource in one of three layouts: a tiled grid, a rotated
 * grid, or the selected item alone filling the page root.
 */
using System;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels;
using LibVLCSharp.Shared;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;
namespace BriviRel.Core.Views
{
    [XamlFilePath("Views\\Camera\\MonitorVideo\\MonitorVideoListPage.xaml")]
    public partial class MonitorVideoListPage : ContentPage
    {
        /// <summary>
        /// Taken from BindingContext in OnAppearing and null until then, which is why the sizing
        /// methods check it before use.
        /// </summary>
        private MonitorVideoListViewModel vm;
        /// <summary>
        /// Receives every allocated page size and raises OnOrientationChanged, to which this page
        /// subscribes only while it is shown.
        /// </summary>
        public OrientationAware Orientation { get; set; }

        public MonitorVideoListPage()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            // Width and Height are not yet laid out at construction, so this starting size is not
            // a real page size.
            Orientation = new OrientationAware(Width, Height);


            // Re-runs the grid sizing whenever the list is given a new ItemsSource, so new items
            // get their dimensions.
            listView.PropertyChanged += ListView_PropertyChanged;
        }

        /// <summary>
        /// Android only. In landscape, one selected item fills the page if full-screen is on
        /// without rotate mode, and rotate mode gets the rotated grid. Other landscape cases are
        /// left as they are, and portrait always gets the normal grid.
        /// </summary>
        private void Page_SizeChanged(object sender, EventArgs e)
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                if (Orientation.Orientation == DisplayOrientation.Landscape)
                {
                    if (vm.IsMediaFullScreen && !vm.IsRotate)
                    {
                        FullScreenMedia();
                    }
                    else if (vm.IsRotate)
                    {
                        AdjustSquareDimensionsRotate();
                    }
                } else
                {
                    AdjustSquareDimensions();
                }
            }
        }

        private void ListView_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemsSource")
            {
                
                // Posted to the main thread because it sets sizes that bound UI elements use.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (listView != null) // Kiểm tra control có còn tồn tại không
                    {
                        AdjustSquareDimensions();
                    }
                });
            }
        }

        /// <summary>
        /// Shows one item per row for one or two items and two per row otherwise, with odd counts
        /// rounded up to whole rows. For example, boxmedia.Height 600, page Width 400 and 5 items
        /// give (5+1)/2 = 3 rows of height 200, so each item is 198 by 200. Two items give one per
        /// row: height 600/2 = 300, and each item is 398 by 300.
        /// </summary>
        public void AdjustSquareDimensions()
        {
            int maxElementsInRow = 2;
            // Returns early until the page and media box have a laid-out size and the view model
            // is set.
            if (Width <= 0 || boxmedia.Height <= 0 || maxElementsInRow <= 0 || vm is null)
                return;

            if(vm.ItemsSource is not null && vm.ItemsSource.Count > 0)
            {
                double width =0;
                double height =0;
                if(vm.ItemsSource.Count <= 2)
                {
                    maxElementsInRow = 1;
                    height = Math.Floor(boxmedia.Height / vm.ItemsSource.Count / maxElementsInRow);
                }
                else
                {
                    maxElementsInRow = 2;
                    if ((vm.ItemsSource.Count % maxElementsInRow) == 0)
                    {
                        height = Math.Floor(boxmedia.Height / (vm.ItemsSource.Count / maxElementsInRow));
                    }
                    else
                    {
                        // (Count + 1) / maxElementsInRow is integer division, so 5 items give 3
                        // rows, not 3.5.
                        height = Math.Floor(boxmedia.Height / ((vm.ItemsSource.Count + 1) / maxElementsInRow));
                    }
                }

                width = Math.Floor(Width / maxElementsInRow);
                
                foreach (var element in vm.ItemsSource)
                {
                    // Subtracting 2 leaves a small gap between neighbouring columns.
                    element.Width = width - 2;
                    element.Height = height;
                }
            }
            
        }

        /// <summary>
        /// Mirrors AdjustSquareDimensions with the axes swapped. The media box width is split by
        /// the same count rule, and the page height is split by items per row. For example,
        /// boxmedia.Width 800, Height 400 and 4 items give 800/(4/2) = 400 wide, so each item is
        /// 398 by 200. With one or two items, each item gets the full page height.
        /// </summary>
        public void AdjustSquareDimensionsRotate()
        {
            int maxElementsInRow = 2;
            if (Width <= 0 || boxmedia.Height <= 0 || maxElementsInRow <= 0 || vm is null)
                return;

            if (vm.ItemsSource is not null && vm.ItemsSource.Count > 0)
            {
                double width = 0;
                double height = 0;
                if (vm.ItemsSource.Count <= 2)
                {
                    maxElementsInRow = 1;
                    width = Math.Floor(boxmedia.Width / vm.ItemsSource.Count / maxElementsInRow);
                }
                else
                {
                    maxElementsInRow = 2;
                    if ((vm.ItemsSource.Count % maxElementsInRow) == 0)
                    {
                        width = Math.Floor(boxmedia.Width / (vm.ItemsSource.Count / maxElementsInRow));
                    }
                    else
                    {
                        width = Math.Floor(boxmedia.Width / ((vm.ItemsSource.Count + 1) / maxElementsInRow));
                    }
                }

                // Uses the page Height, not boxmedia.Height as the unrotated grid does.
                height = Math.Floor(Height / maxElementsInRow);

                foreach (var element in vm.ItemsSource)
                {
                    element.Width = width - 2;
                    element.Height = height;
                }
            }

        }

        private void OrientationOnOnOrientationChanged(object sender, OrientationAware.PageOrientationEventArgs e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));

            OrientChanged(e.Orientation);
        }



        /// <summary>
        /// Portrait and Unknown restore the info box, search bar and navigation bar, and the media
        /// box spans one grid row. Landscape hides them so the media box can span three rows. Item
        /// resizing here is iOS-only because Android resizes in Page_SizeChanged.
        /// </summary>
        private void OrientChanged(DisplayOrientation orientation)
        {
            if (listView != null) // Kiểm tra control có còn tồn tại không
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    switch (orientation)
                    {
                        case DisplayOrientation.Unknown:
                        case DisplayOrientation.Portrait:
                            boxcontrol.IsVisible = false;
                            boxInfo.IsVisible = true;
                            searchbar.IsVisible = true;
                            NavigationPage.SetHasNavigationBar(this, true);
                            Grid.SetRowSpan(boxmedia, 1);
                            if (DeviceInfo.Platform == DevicePlatform.iOS)
                            {
                                AdjustSquareDimensions();

                            }
                            break;
                        case DisplayOrientation.Landscape:
                            NavigationPage.SetHasNavigationBar(this, false);
                            boxcontrol.IsVisible = true;
                            boxInfo.IsVisible = false;
                            searchbar.IsVisible = false;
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

                            // Landscape shows the control bar, then hides it again after a delay.
                            AnimateBoxControl();
                            break;

                    }
                });
            }
        }

        /// <summary>
        /// The selected item takes the root's full size, and every other item is set to zero so
        /// only the selected one stays visible.
        /// </summary>
        private void FullScreenMedia()
        {
            var ItemsSource = vm.ItemsSource;
            if(ItemsSource is not null && ItemsSource.Count > 0)
            {
                foreach (var element in ItemsSource)
                {
                    if (element.IsSelected == false)
                    {
                        element.Width = 0;
                        element.Height = 0;
                    }
                    else
                    {
                        element.Width = root.Width;
                        element.Height = root.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only in rotate mode. It flips the full-screen flag, resizes to match the new state,
        /// then passes the new state to the selected item, which must be set at that point.
        /// </summary>
        private void FullScreen(object sender, EventArgs e)
        {
            if (vm.IsRotate)
            {
                if (vm.IsMediaFullScreen == false)
                {
                    vm.IsMediaFullScreen = true;
                    FullScreenMedia();
                }
                else
                {
                    vm.IsMediaFullScreen = false;
                    AdjustSquareDimensionsRotate();
                }

                vm.SelectedItem.ToggleFullScreen(vm.IsMediaFullScreen);
            }
            
        }

        /// <summary>
        /// Tapping the player shows or hides the control bar, but only in landscape.
        /// </summary>
        private void Player_Tapped(object sender, EventArgs e)
        {
            if(Orientation.Orientation == DisplayOrientation.Landscape)
            {
                if (boxcontrol.IsVisible == true)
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
            // Returning false makes the timer fire once: five seconds later it hides the control
            // bar, whatever its state is by then.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                boxcontrol.IsVisible = false;
                return false;
            });
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Passing each size on lets Orientation detect when the page switches between portrait
            // and landscape.
            Orientation.OnSizeAllocated(width, height);
        }

        protected override void OnAppearing()
        {
            vm = (MonitorVideoListViewModel)BindingContext;
            // Gives the view model a reference back to this page.
            vm.page = this;
            // Subscribed each time the page appears and removed in OnDisappearing, so
            // subscriptions do not build up over repeated visits.
            Orientation.OnOrientationChanged += OrientationOnOnOrientationChanged;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Orientation.OnOrientationChanged -= OrientationOnOnOrientationChanged;
        }

        protected  override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so that button does not close this
            // page.
            return true;
        }
    }
}
