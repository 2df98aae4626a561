// Stand-in for Syncfusion.SfPicker.XForms (not served by any registry here): how a picker shows,
// also the value of the app's own DateTimePickerView.PickerModeProperty.
namespace Syncfusion.SfPicker.XForms
{
    public enum PickerMode
    {
        Default,
        Popup
    }
}
