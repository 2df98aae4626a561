namespace BriviRel.Core.Views
{
    public partial class MaintenanceDetailPage
    {
        /// <summary>The loader of the items' template that InitializeComponent (MaintenanceDetailPage.Layout.xaml.cs) hands to the list: one item's view, built by MaintenanceDetailPage.ItemView.xaml.cs.</summary>
        private sealed class ListItemTemplate
        {
            public object[] parentValues;

            public MaintenanceDetailPage root;

            public object LoadDataTemplate() => root.CreateMaintenanceItemView();
        }
    }
}
