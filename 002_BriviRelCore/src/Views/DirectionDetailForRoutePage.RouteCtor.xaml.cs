/*
 * Shows route direction details from the constructor's list in a list view on a modal page, and
 * closes that page when its button is tapped.
 */
using BriviRel.Core.Views;
using BriviRel.Core.Models;
using BriviRel.Entities;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.XlsIO;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.ViewModels;
using BriviRel.Utilities;
using System;
using Xamarin.Essentials;
using Prism.Services;

namespace BriviRel.Core.Views
{
    public partial class DirectionDetailForRoutePage : ContentPage
    {
        public DirectionDetailForRoutePage(List<DirectionRouteDetail> routeDirection, string input, string DirectionName)
        {
            // The XAML must load first, because the listview field is only assigned there.
            InitializeComponent();

            listview.ItemsSource = routeDirection;
        }

        void SfButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Removes the topmost modal page, which this page is expected to be.
            Navigation.PopModalAsync();
        }
    }
}
