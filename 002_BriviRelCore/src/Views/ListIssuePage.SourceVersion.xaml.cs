/*
 * Builds a page listing issues held as tuples of two strings and an issue list, and gives its
 * Syncfusion list view a load-more footer whose spinner follows the list view's busy state. On iOS
 * the content is kept inside the safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;
using BriviRel.Core.Services;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BriviRel.Entities;
using Xamarin.Essentials;
using FFImageLoading;
using FFImageLoading.Cache;
using Syncfusion.ListView.XForms;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListIssuePage : ContentPage
    {
        #region Settings  
        public ObservableCollection<Tuple<string, string, List<Issue>>> Source { get; set; } = new ObservableCollection<Tuple<string, string, List<Issue>>>();
        #endregion

        public ListIssuePage()
        {
            this.Source = new ObservableCollection<Tuple<string, string, List<Issue>>>();

            // Must run before listView is touched, because the XAML-defined listView field is only
            // assigned here.
            InitializeComponent();

            listView.LoadMoreTemplate = CreateLoadMoreTemplate();

            if (Device.RuntimePlatform == Device.iOS)
                On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        private DataTemplate CreateLoadMoreTemplate()
        {
            // The factory runs once for each footer the list view creates, so each gets its own
            // grid and indicator.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(3),
                    HeightRequest = 30,
                    WidthRequest = 30
                };

                var indicator = new LoadMoreIndicator
                {
                    HeightRequest = 30,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 30
                };
                // Running and visibility both track listView.IsBusy, so the spinner appears only
                // while the list view reports busy.
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", source: listView));
                indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", source: listView));
                // A dynamic resource re-applies the colour whenever PrimaryColor changes.
                indicator.SetDynamicResource(ActivityIndicator.ColorProperty, "PrimaryColor");

                grid.Children.Add(indicator);
                return grid;
            });
        }
    }
}
