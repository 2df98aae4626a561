/*
 * Builds the page from its compiled XAML and lays out listView as a six-column Syncfusion grid,
 * logging any setup failure instead of throwing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertTimeSettingPage : ContentPage
    {
        public AlertTimeSettingPage()
        {
            try
            {
                InitializeComponent();
                listView.LayoutManager = new Syncfusion.ListView.XForms.GridLayout()
                {
                    SpanCount = 6
                };
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the page is still created, possibly
                // without its grid layout.
                Helpers.LoggerHelper.WriteError(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
            }
        }
    }
}
