using System.ComponentModel;

namespace BriviRel.Entities.Enums
{
    /// <summary>How a hidden vehicle is hidden, as the hidden-vehicles filter offers it.</summary>
    public enum VehicleHideStatus
    {
        [Description("Tất cả")]
        All = 0,

        [Description("Ẩn giám sát")]
        OnlyHideOnline = 1,

        [Description("Ẩn tất cả")]
        HideAllFeature = 2
    }

    /// <summary>Whether a hidden vehicle's data is still forwarded to the transport authority (TCĐB).</summary>
    public enum VehicleTransferStatus
    {
        [Description("Tất cả")]
        All = 0,

        [Description("Ẩn tích truyền")]
        NotTransfering = 1,

        [Description("Hiện tích truyền")]
        Transfering = 2
    }

    /// <summary>Why a vehicle was hidden or shown again, as its history keeps it.</summary>
    public enum VehiceHideReasonEnum
    {
        [Description("Khác")]
        Hide_Other = 0,

        [Description("Xe dừng dịch vụ")]
        Hide_StopService = 1,

        [Description("Ẩn từ danh sách xe")]
        Hide_FromVehicleList = 2,

        [Description("Xe đã bán")]
        Hide_Sold = 3,

        [Description("Bỏ ẩn")]
        UnHide = 100
    }
}
