/*
 * Lets the user choose favorite menu items while keeping the count within the view model's
 * MaxCount. Localized texts are filled in on appearing. Each tap toggles an item's IsFavorited
 * flag by editing the view model's FavoriteMenuItems, rolls the edit back with an error message
 * when the limit is exceeded, and then asks the view model to re-sort.
 */
using BriviRel.Core.Resources;
using BriviRel.Entities;
using BriviRel.Utilities;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesConfigurationsPage : ContentPage
    {
        /// <summary>
        /// Reassigned from BindingContext on every tap, so it follows whatever view model is bound
        /// at that moment.
        /// </summary>
        BriviRel.Core.ViewModels.FavoritesConfigurationsPageViewModel viewModel;
        public FavoritesConfigurationsPage()
        {
            InitializeComponent();
            main.Title = MobileResource.Favorites_Label_TilePage;

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            searchBarIOS.Placeholder = MobileResource.Common_Message_SearchText;
            btnAlert.Text = MobileResource.Common_Button_Save;
            noData.Text = MobileResource.Common_NoData;
            // The limit text is built from MaxCount of the view model currently bound to the page.
            lb_Description.Text = string.Format(MobileResource.Favorites_Label_Limit, (BindingContext as BriviRel.Core.ViewModels.FavoritesConfigurationsPageViewModel).MaxCount);
        }
        private void ListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            viewModel = BindingContext as BriviRel.Core.ViewModels.FavoritesConfigurationsPageViewModel;
            try
            {
                var item = e.ItemData as HomeMenuItemViewModel;
                // Taps on items with these IDs are ignored, with no toggle and no re-sort.
                if (item.PK_MenuItemID != 1 && item.PK_MenuItemID != 6 && item.PK_MenuItemID != 0)
                {
                    if (item.IsFavorited)
                    {
                        if (viewModel.FavoriteMenuItems.ToList().Any(x => x.PK_MenuItemID == item.PK_MenuItemID))
                        {
                            viewModel.FavoriteMenuItems.Remove(item);
                        }
                        // Removing lowers the count, so this only triggers when the list was
                        // already over the limit; the item is then put back.
                        if (viewModel.FavoriteMenuItems.Count() > viewModel.MaxCount)
                        {
                            viewModel.FavoriteMenuItems.Add(item);
                            viewModel._displayMessage.ShowMessageError(MobileResource.Favorites_Message_Limit, 5000);
                            return;
                        }
                        item.IsFavorited = false;
                    }
                    else
                    {
                        if (!viewModel.FavoriteMenuItems.ToList().Any(x => x.PK_MenuItemID == item.PK_MenuItemID))
                        {
                            viewModel.FavoriteMenuItems.Add(item);
                        }
                        // The add is rolled back on overflow. With MaxCount 5 and five favorites,
                        // a sixth brings the count to 6 > 5, so it is removed and IsFavorited
                        // stays false.
                        if (viewModel.FavoriteMenuItems.Count() > viewModel.MaxCount)
                        {
                            viewModel.FavoriteMenuItems.Remove(item);
                            viewModel._displayMessage.ShowMessageError(MobileResource.Favorites_Message_Limit, 5000);
                            return;
                        }
                        item.IsFavorited = true;

                    }
                    item.IsOther = true;

                }
                else
                {
                    return;
                }
                // Reached only after a successful toggle, since the early returns skip it.
                viewModel.ReSort();

            }
            catch (Exception ex)
            {
                // The error is logged under this method's name and not rethrown, so a failed tap
                // leaves the page running.
                Logger.WriteError(MethodBase.GetCurrentMethod().Name, ex);
            }

        }
    }
}
