namespace BriviRel.Entities
{
    /// <summary>Ids of the permissions of screens' buttons (LoginResponse.Permissions).</summary>
    public enum ButtonSystem
    {
        ButtonSupport_VehicleGroup_ButtonAdd = 2021,
        ButtonSupport_VehicleGroup_ButtonEdit = 2022,
        ButtonSupport_VehicleGroup_ButtonDelete = 2023,
        ButtonSupport_VehicleGroup_ButtonPhanGiao = 2024
    }
}
