/*
 * Holds the page's shared LibVLC instance, a typed view-model accessor and media player and video
 * view lists, and stores the LibVLC before the XAML components are built.
 */
using System.Collections.Generic;
using BriviRel.Core.ViewModels.Device;
using LibVLCSharp.Shared;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyVideoTab : ContentPage
    {
        #region Fields
        private LibVLC _libVLC;
        /// <summary>
        /// Uses an as-cast, so this yields null when BindingContext is unset or not a
        /// MyVideoTabViewModel.
        /// </summary>
        public MyVideoTabViewModel MyVideoTabViewModel => (BindingContext as MyVideoTabViewModel);
        private List<MediaPlayer> MediaPlayerList;
        private List<VideoView> VideoViewList;
        #endregion

        #region Constructor
        public MyVideoTab(LibVLC libVLC)
        {
            this._libVLC = libVLC;
            InitializeComponent();
        }
        #endregion
    }
}
