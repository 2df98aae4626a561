/*
 * Builds, in code, one tile of the camera video list. The tile is a Frame around a single-cell
 * Grid, with layers stacked in the order they are added: a LibVLC video view, a plate label, a
 * busy indicator and a tap-to-reload error panel. Each layer binds to properties of the tile's own
 * item (size, player, loading and error state, selection). The two tap commands instead come from
 * the page's view model. Colours are looked up first in the page's resources and then in the
 * application's.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using Prism.Navigation;
using LibVLCSharp.Shared;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonitorVideoListPage : ContentPage
    {
        /// <summary>
        /// Returns the page-level entry when the page has one for the key, so a page resource
        /// overrides an application resource with the same key; otherwise it reads the application
        /// dictionary without checking that the key exists.
        /// </summary>
        private object GetResourceValue(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private Color GetResourceColor(string key)
        {
            // This is an unboxing cast, so a resource that is not a Color throws
            // InvalidCastException and a null value throws NullReferenceException.
            return (Color)GetResourceValue(key);
        }

        private View CreatePlayerItem()
        {
            // The 1-unit padding on a white background leaves a thin outline around the black
            // grid. Clipping keeps the native video surface inside the tile's bounds.
            var player = new Frame
            {
                StyleId = "player",
                Padding = new Thickness(1),
                BackgroundColor = GetResourceColor("WhiteColor"),
                BorderColor = GetResourceColor("WhiteColor"),
                CornerRadius = 0f,
                HasShadow = false,
                IsClippedToBounds = true
            };
            // The tile's size comes from its item rather than from the layout, so the item decides
            // the grid cell size.
            player.SetBinding(VisualElement.HeightRequestProperty, "Height");
            player.SetBinding(VisualElement.WidthRequestProperty, "Width");

            var playerTap = new TapGestureRecognizer();
            // The binding source is the page, so the command is read from the page's view model;
            // the "." parameter passes the tapped item itself.
            playerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectVehicleChannelCommand", source: this));
            playerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            // A tap runs both the bound command and the Player_Tapped handler.
            playerTap.Tapped += Player_Tapped;
            player.GestureRecognizers.Add(playerTap);

            var grid = new Grid
            {
                Padding = new Thickness(0),
                BackgroundColor = GetResourceColor("BlackColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // InputTransparent lets taps on the video surface reach the Frame's gesture
            // recognizer.
            var cam = new LibVLCSharp.Forms.Shared.VideoView
            {
                StyleId = "cam",
                InputTransparent = true
            };
            cam.SetBinding(LibVLCSharp.Forms.Shared.VideoView.MediaPlayerProperty, "Player");
            // Every child goes into the same grid cell, so later children draw over earlier ones,
            // and the error panel ends up topmost.
            grid.Children.Add(cam);

            var plate = new Label
            {
                Margin = new Thickness(5),
                FontSize = 10d,
                HorizontalOptions = LayoutOptions.Start,
                TextColor = GetResourceColor("WhiteColor"),
                VerticalOptions = LayoutOptions.End
            };
            plate.SetBinding(Label.TextProperty, "VehiclePlate");
            grid.Children.Add(plate);

            // The busy indicator is centred over the video and shown only while the item's
            // IsLoading is true.
            var busy = new SfBusyIndicator
            {
                AnimationType = AnimationTypes.SingleCircleMaterial,
                EnableAnimation = true,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = GetResourceColor("WhiteColor"),
                VerticalOptions = LayoutOptions.Center,
                ViewBoxHeight = 30,
                ViewBoxWidth = 30,
                Duration = 0.8f
            };
            busy.SetBinding(SfBusyIndicator.TitleProperty, "TitleLoading");
            busy.SetBinding(SfBusyIndicator.IsBusyProperty, "IsLoading");
            grid.Children.Add(busy);

            var errorPanel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The error panel appears only while IsError is true; tapping anywhere in it (icon or
            // text) reloads the camera.
            errorPanel.SetBinding(VisualElement.IsVisibleProperty, "IsError");

            var reloadTap = new TapGestureRecognizer();
            // Like the select command, this command is resolved against the page's view model and
            // receives the item as its parameter.
            reloadTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ReLoadCameraCommand", source: this));
            reloadTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            errorPanel.GestureRecognizers.Add(reloadTap);

            var reloadIcon = new IconView
            {
                Foreground = GetResourceColor("WhiteColor"),
                HeightRequest = 25d,
                WidthRequest = 25d
            };
            reloadIcon.SetValue(IconView.SourceProperty, "ic_reload");
            errorPanel.Children.Add(reloadIcon);

            var lblErr = new Label
            {
                StyleId = "lblErr",
                FontSize = 13d,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 2,
                TextColor = GetResourceColor("WhiteColor"),
                TextType = TextType.Text
            };
            // MaxLines 2 with word wrap keeps a long error message from overflowing the small
            // tile.
            lblErr.SetBinding(Label.TextProperty, "ErrorMessenger");
            errorPanel.Children.Add(lblErr);

            grid.Children.Add(errorPanel);
            player.Content = grid;

            // The selection triggers switch the border between green and white. A separate
            // full-screen trigger, added last, sets it to black.
            var selectedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsSelected"),
                Value = "True"
            };
            selectedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = GetResourceValue("GreenColor") });
            player.Triggers.Add(selectedTrigger);

            var unselectedTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsSelected"),
                Value = "False"
            };
            unselectedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = GetResourceValue("WhiteColor") });
            player.Triggers.Add(unselectedTrigger);

            var fullScreenTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsFullScreen"),
                Value = "True"
            };
            fullScreenTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = GetResourceValue("BlackColor") });
            player.Triggers.Add(fullScreenTrigger);

            return player;
        }
    }
}
