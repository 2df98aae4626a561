using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.SfPicker.XForms;

namespace BriviRel.Controls
{
    /// <summary>
    /// A two-column picker of the time of day: hours "00".."23" and minutes "00".."59". Its
    /// SelectedItem is the pair { hour, minute } as two-digit strings.
    /// </summary>
    public class CustomTimePicker : SfPicker
    {
        public CustomTimePicker()
        {
            ItemsSource = new ObservableCollection<object>
            {
                new ObservableCollection<object>(Enumerable.Range(0, 24).Select(x => (object)x.ToString("00"))),
                new ObservableCollection<object>(Enumerable.Range(0, 60).Select(x => (object)x.ToString("00")))
            };
        }
    }
}
