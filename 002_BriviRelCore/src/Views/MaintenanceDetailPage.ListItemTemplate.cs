namespace BriviRel.Core.Views
{
    public partial class MaintenanceDetailPage
    {
        /// <summary>The loader of the items' template that InitializeComponent (piece .g) hands to the list: one item's view, built by piece .3.</summary>
        private sealed class ListItemTemplate
        {
            public object[] parentValues;

            public MaintenanceDetailPage root;

            public object LoadDataTemplate() => root.CreateMaintenanceItemView();
        }
    }
}
