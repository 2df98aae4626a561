/*
 * Loads the page's XAML, looks up its named controls, and builds the red delete view shown when a
 * list row is swiped. Tapping that view runs DeleteItemCommand from listMenu's binding context and
 * passes the view's own binding context, so the command gets whatever item the row shows.
 */
using BriviRel.Core.Controls;
using Xamarin.Forms;


namespace BriviRel.Core.Views.Expense
{
    public partial class ExpenceManagementPage : ContentPage
    {
        
        void __InitComponentRuntime ()
        {
            // Loading must come first, because each FindByName below searches the name scope it
            // creates and would find nothing before it.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::BriviRel.Core.Views.Expense.ExpenceManagementPage));
            txtfromdate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame> (this, "txtfromdate");
            txttodate = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame> (this, "txttodate");
            btnKeySearch = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Sharpnado.MaterialFrame.MaterialFrame> (this, "btnKeySearch");
            cmbVihicle = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame> (this, "cmbVihicle");
            btnAdd = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Sharpnado.MaterialFrame.MaterialFrame> (this, "btnAdd");
            listMenu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.ListView.XForms.SfListView> (this, "listMenu");
        }

        private DataTemplate CreateDeleteSwipeTemplate()
        {
            // The factory runs once for each view it creates, so every row gets its own
            // recognizer, icon and container.
            return new DataTemplate(() =>
            {
                var deleteTap = new TapGestureRecognizer();
                // Binds through listMenu to reach the page-level command, since the template's own
                // context is the row item; listMenu is read each time the factory runs.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteItemCommand", source: listMenu));
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var deleteIcon = new IconView
                {
                    HeightRequest = 25,
                    WidthRequest = 25,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                deleteIcon.SetValue(IconView.ForegroundProperty, Color.White);
                deleteIcon.SetValue(IconView.SourceProperty, "ic_delete.png");

                var container = new StackLayout
                {
                    Padding = 0,
                    BackgroundColor = Color.FromHex("#E63C2B"),
                    HeightRequest = 60,
                    WidthRequest = 40
                };
                container.GestureRecognizers.Add(deleteTap);
                container.Children.Add(deleteIcon);
                return container;
            });
        }
    }
}
