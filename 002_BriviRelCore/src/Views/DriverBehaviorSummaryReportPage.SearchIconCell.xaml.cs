/*
 * Builds a grid cell template that shows a search icon; tapping it sends that cell's row data to
 * the page view model's DetailRowSelectedCommand.
 */
using Syncfusion.DataSource;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DriverBehaviorSummaryReportPage : ContentPage
    {
        private System.Object LoadDataTemplate()
        {
            // The factory runs once for each cell the grid creates, so each icon gets its own tap
            // recognizer.
            var DataTemplate = new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                var searchIcon = new BriviRel.Core.Controls.IconView();

                searchIcon.Margin = new Thickness(10d);
                // Page resources are checked before application resources; if neither has
                // PrimaryColor, Foreground keeps its default.
                if (Resources.TryGetValue("PrimaryColor", out var primaryColor)
                    || Application.Current.Resources.TryGetValue("PrimaryColor", out primaryColor))
                {
                    searchIcon.Foreground = (Color)primaryColor;
                }
                searchIcon.HeightRequest = 20d;
                searchIcon.Source = "ic_search.png";
                searchIcon.WidthRequest = 20d;

                // Binding to the page makes the path resolve against the page's view model instead
                // of the row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.DetailRowSelectedCommand", source: this));
                // The gesture inherits the icon's binding context, so "." passes the row object.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty,
                    new Binding("."));

                searchIcon.GestureRecognizers.Add(tapGesture);
                return searchIcon;
            });
            return DataTemplate;
        }
    }
}
