/*
 * Drives a report page's time-range selector: a tapped button turns white with primary-colored
 * text, and every other child of TimeSelector gets the reverse colors. Tapping the "other" option
 * animates TimeSelectorContainer from one row height to double that height, and tapping a plain
 * option shrinks it back. IsExpanded records the current height, so each animation runs only when
 * the state changes.
 */
using System;
using System.Linq;
using BriviRel.Entities;
using Prism;
using Prism.Ioc;
using Syncfusion.Data;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverBehaviorSummaryReportPage : ContentPage
    {
        private bool IsExpanded;
        /// <summary>
        /// Collapsed container height, chosen per platform in the constructor; the expanded height
        /// is twice this, for example 45 to 90 on non-iOS platforms.
        /// </summary>
        private double TimeSelectorContainerHeight;

        public DriverBehaviorSummaryReportPage()
        {
            InitializeComponent();           
            TimeSelectorContainerHeight = Device.RuntimePlatform == "iOS" ? 49 : 45;         
            SettingTime();                   
        }

        private void TimeSelector_Tapped(object sender, EventArgs e)
        {
            SetSelectedButton(sender as ContentView);
            if (IsExpanded == true)
            {
                // Shrinks from double to single height over 200 ms, with a frame every 16 ms,
                // driving HeightRequest through CalcCurrentValue.
                this.TimeSelectorContainer.Animate("invis", new Animation(d => TimeSelectorContainer.HeightRequest = CalcCurrentValue(TimeSelectorContainerHeight * 2, TimeSelectorContainerHeight, d), 0, 1), 16, 200, Easing.Linear);
                IsExpanded = false;
            }            
        }

        private void TimeSelectorOther_Tapped(object sender, EventArgs e)
        {
            SetSelectedButton(sender as ContentView);
            if (IsExpanded == false)
            {
                this.TimeSelectorContainer.Animate("invis", new Animation(d => TimeSelectorContainer.HeightRequest = CalcCurrentValue(TimeSelectorContainerHeight, TimeSelectorContainerHeight * 2, d), 0, 1), 16, 200, Easing.Linear);
                IsExpanded = true;
            }        
        }

        public double CalcCurrentValue(double from, double to, double animationRatio)
        {
            // Linear interpolation: from 45 to 90 at ratio 0.5 gives 45 + 45 × 0.5 = 67.5.
            return from + (to - from) * animationRatio;
        }

        private void SetSelectedButton(ContentView button)
        {
            button.BackgroundColor = Color.White;

            if ((button.Content as Label) != null)
                (button.Content as Label).TextColor = (Color)App.Current.Resources["PrimaryColor"];

            // The Cast requires every child of TimeSelector to be a ContentView.
            foreach (ContentView unselectedButton in TimeSelector.Children.Where(b => !b.Equals(button)).Cast<ContentView>())
            {
                unselectedButton.BackgroundColor = (Color)App.Current.Resources["PrimaryColor"];
                if ((unselectedButton.Content as Label) != null)
                    (unselectedButton.Content as Label).TextColor = Color.White;
            }
        }

        private void SettingTime()
        { 
            // Starts collapsed with Selector1 highlighted.
            TimeSelectorContainer.HeightRequest = 50;
            SetSelectedButton(Selector1);
            IsExpanded = false;
        }
    }
}
