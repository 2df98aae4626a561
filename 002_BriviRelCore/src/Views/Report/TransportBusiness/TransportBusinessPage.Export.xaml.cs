/*
 * When the page appears, it subscribes to an export message from TransportBusinessViewModel. The
 * message carries a list of strings, which are joined with commas and opened in the device browser
 * as an export URL, together with the current user guid. Any exception from building or opening
 * the URL is shown in an alert. The page also clears the view model's loading indicator, so
 * BindingContext must be a TransportBusinessViewModel. Two private factories build DataTemplates
 * for a row's view cell and for the total caption.
 */
using System;
using System.Collections.Generic;
using BriviRel.Core.Helpers;
using BriviRel.Core.ViewModels;
using BriviRel.Core.ViewModels.Report.TransportBusiness;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransportBusinessPage : ContentPage
    {
        public TransportBusinessPage()
        {
            InitializeComponent();


        }
		/// <summary>
		/// The handler's sender is the TransportBusinessViewModel that publishes under
		/// APIMessengericeKeys.ExportBussinessReport, and its payload is a List&lt;string&gt;.
		/// </summary>
		protected override void OnAppearing()
        {
            base.OnAppearing();
			MessagingCenter.Subscribe<TransportBusinessViewModel, List<string>>(this, APIMessengericeKeys.ExportBussinessReport, async (sender, param) =>
            {
                try
                {
                    // Only lists of exactly 5 or 8 items are joined, so ["a","b","c","d","e"]
                    // gives "a,b,c,d,e". Any other count leaves excelStr empty, and the URL is
                    // still opened.
                    string excelStr = "";
					if(param.Count==5)
					 excelStr = param[0] + "," + param[1] + "," + param[2] + "," + param[3] + "," + param[4];
					else if(param.Count==8)
					 excelStr = param[0] + "," + param[1] + "," + param[2] + "," + param[3] + "," + param[4] + "," + param[5] + "," + param[6] + "," + param[7];

                    // Items are comma-joined and the result is URL encoded before it is appended,
                    // so a value containing ',' is still read by the server as a separator.
                    Device.OpenUri(new Uri("https://services.tracker.example/Mobile/Export/BusinessReports?userguid=" + 
                                           BriviRel.Service.GlobalMobile.Instance.UserGuid + "&excelStr=" + Uri.EscapeDataString(excelStr)));
                }
                catch (Exception ex)
                {
                    // The alert's task is not awaited, so the handler returns before the user
                    // dismisses it.
                    DisplayAlert("Tracker App", ex.Message, "Ok");
                }
            });
            ((TransportBusinessViewModel)this.BindingContext).ShowLoadingIndicator = false;
        }

        /// <summary>
        /// Each cell is visible only when its row's IsVideoCam is true. A single tap runs
        /// PushToViewPicturnCommand on the grid's view model, passing the row's RowNumber.
        /// </summary>
        private DataTemplate CreateItemViewTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                layout.SetBinding(VisualElement.IsVisibleProperty, "IsVideoCam");

                var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The binding source is dataGrid because the cell's own BindingContext is the row
                // item, not the page view model.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PushToViewPicturnCommand", source: dataGrid));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "RowNumber");
                layout.GestureRecognizers.Add(tap);

                var label = new Label
                {
                    FontSize = (double)FindResource("FontSize10"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Text = Translate("ReportBusiness_Item_View"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // A dynamic resource updates the label's color whenever colorDataColumn is
                // replaced in the resources.
                label.SetDynamicResource(Label.TextColorProperty, "colorDataColumn");
                layout.Children.Add(label);

                return layout;
            });
        }

        /// <summary>
        /// The total caption is a single bold, black, centered label in a horizontal StackLayout,
        /// with NoWrap so it stays on one line.
        /// </summary>
        private DataTemplate CreateTotalTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var label = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Text = Translate("ReportBusiness_Total"),
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                layout.Children.Add(label);

                return layout;
            });
        }

    }
}
