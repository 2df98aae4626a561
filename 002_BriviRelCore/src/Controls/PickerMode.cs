namespace BriviRel.Core.Controls
{
    /// <summary>How a DateTimePickerView shows its picker.</summary>
    public enum PickerMode
    {
        /// <summary>Over the page, as the phone's date and time dialogs.</summary>
        Popup
    }
}
