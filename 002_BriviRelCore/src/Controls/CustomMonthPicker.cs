using System;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.SfPicker.XForms;

namespace BriviRel.Controls
{
    /// <summary>
    /// A two-column picker of a month: months "01".."12" and the years from ten years back to this
    /// one. Its SelectedItem is the pair { month, year } as strings.
    /// </summary>
    public class CustomMonthPicker : SfPicker
    {
        public CustomMonthPicker()
        {
            ItemsSource = new ObservableCollection<object>
            {
                new ObservableCollection<object>(Enumerable.Range(1, 12).Select(x => (object)x.ToString("00"))),
                new ObservableCollection<object>(Enumerable.Range(DateTime.Today.Year - 10, 11).Select(x => (object)x.ToString()))
            };
        }
    }
}
