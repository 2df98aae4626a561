/*
 * Sets up a Xamarin.Forms page whose list gets its item layout and right-swipe layout from code
 * once the XAML controls exist.
 */
using BriviRel.Core.ViewModels.Expense;
using BriviRel.Entities;
using BriviRel.Utilities;
using BriviRel.Service;

using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BriviRel.Core.Views.Expense
{
    public partial class ExpenceManagementPage : ContentPage
        {
            public ExpenceManagementPage()
            {
                InitializeComponent();
                // InitializeComponent must run first, because it creates listMenu from the XAML;
                // before that call the field is null.
                listMenu.ItemTemplate = CreateExpenseItemTemplate();
                listMenu.RightSwipeTemplate = CreateDeleteSwipeTemplate();
            }
        }
}
