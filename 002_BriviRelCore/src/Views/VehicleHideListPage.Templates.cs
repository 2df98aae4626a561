using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// What the code-built page (VehicleHideListPage.Layout.xaml.cs) names but no piece declares: its
    /// named views and the loaders of its six columns, in the order the Excel export has them: vehicle,
    /// hide status, fee expiry, forwarding, history, unhide.
    /// </summary>
    public partial class VehicleHideListPage : ContentPage
    {
        private VehicleHideListPage @this;

        private Frame searchbar;

        private SfDataGrid dataGrid;

        private object LoadPrivateCodeHeaderTemplate() => CreateVehicleHeaderTemplate().CreateContent();

        private object LoadPrivateCodeCellTemplate() => CreateVehicleCellTemplate().CreateContent();

        private object LoadSumPourCountHeaderTemplate() => CreateStatusHeaderTemplate().CreateContent();

        private object LoadSumPourCountCellTemplate() => CreateStatusCellTemplate().CreateContent();

        private object LoadDateSendHeaderTemplate() => CreateFeeExpiryHeaderTemplate().CreateContent();

        private object LoadDateSendCellTemplate() => CreateFeeExpiryCellTemplate().CreateContent();

        private object LoadBgtForwardHeaderTemplate() => CreateForwardHeaderTemplate().CreateContent();

        private object LoadBgtForwardCellTemplate() => CreateForwardCellTemplate().CreateContent();

        private object LoadSecondBgtForwardHeaderTemplate() => CreateHistoryHeaderTemplate().CreateContent();

        private object LoadSecondBgtForwardCellTemplate() => CreateHistoryCellTemplate().CreateContent();

        private object LoadHiddenTransportHeaderTemplate() => CreateUnhideHeaderTemplate().CreateContent();

        /// <summary>The unhide button finds the page by its name "this", as the XAML that named it did.</summary>
        private object LoadHiddenTransportCellTemplate()
        {
            if (NameScope.GetNameScope(this) == null)
            {
                var scope = new NameScope();
                ((INameScope)scope).RegisterName("this", this);
                NameScope.SetNameScope(this, scope);
            }
            return new RemoveHideTemplate { parentValues = new object[] { this } }.LoadDataTemplate();
        }

        private sealed partial class RemoveHideTemplate
        {
            /// <summary>The elements above the template, nearest first, where its names and resources are looked up.</summary>
            internal object[] parentValues;
        }
    }
}
