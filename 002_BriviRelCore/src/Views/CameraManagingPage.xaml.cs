/*
 * Page code-behind that loads the XAML layout and, on a tap, moves the tapped video view's media
 * into the cam player.
 */
using BriviRel.Core.ViewModels;
using BriviRel.Entities;
using LibVLCSharp.Forms.Shared;
using Prism.Ioc;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class CameraManagingPage : ContentPage
    {
        public CameraManagingPage()
        {
            InitializeComponent();
        }


        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The sender's BindingContext must be a LibVLC Media, otherwise this cast throws
            // InvalidCastException.
            cam.MediaPlayer.Media = (LibVLCSharp.Shared.Media)((VideoView)sender).BindingContext;
            
        }

    }
}
