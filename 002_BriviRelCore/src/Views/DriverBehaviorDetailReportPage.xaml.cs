/*
 * Switches this page's list view between a two-column grid and a single-column list each time the
 * layout button is tapped, and recolors that button to show which mode is active. Both layout
 * managers are created once in the constructor and swapped in later. A caught failure while
 * recoloring is logged and does not stop the layout switch.
 */
using System;
using BriviRel.Core.Controls;
using BriviRel.Utilities;
using Prism.Events;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverBehaviorDetailReportPage : ContentPage
    {
        GridLayout layoutFour;

        LinearLayout linearLayout;

        /// <summary>
        /// True means the grid is shown; it starts true, so the page opens as a grid with the
        /// button colored to match.
        /// </summary>
        bool isLayoutFour = true;
        public DriverBehaviorDetailReportPage()
        {
            InitializeComponent();
            layoutFour = new GridLayout()
            {
                SpanCount = 2
            };
            linearLayout = new LinearLayout();
            listview.LayoutManager = layoutFour;
            ChangeButtonColor(isLayoutFour);
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The flag flips first so that the button color and the chosen layout both follow the
            // new mode.
            isLayoutFour = !isLayoutFour;
            ChangeButtonColor(isLayoutFour);
            if (isLayoutFour)
            {
                listview.LayoutManager = layoutFour;
            }
            else
            {
                listview.LayoutManager = linearLayout;
            }
        }

        void ChangeButtonColor(bool isEnable)
        {
            try
            {
                // Grid mode uses a primary background with a white icon; list mode swaps the two
                // colors.
                if (isEnable)
                {
                    btnLayout.BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"];
                    // The icon is recolored only when the button's content is an IconView; any
                    // other content keeps its color.
                    if (btnLayout.Content as IconView is IconView icon)
                    {
                        icon.Foreground = (Color)Application.Current.Resources["WhiteColor"];
                    }
                }
                else
                {
                    btnLayout.BackgroundColor = (Color)Application.Current.Resources["WhiteColor"];
                    if (btnLayout.Content as IconView is IconView icon)
                    {
                        icon.Foreground = (Color)Application.Current.Resources["PrimaryColor"];
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing resource key or a value that is not a Color lands here, so the button
                // may be left partly recolored.
                Logger.WriteError(ex);
            }
        }
    }

}
