using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriviRel.Entities
{
    /// <summary>Values the whole app shows, such as the count of unread alerts on the title bar.</summary>
    public class GlobalResources : INotifyPropertyChanged
    {
        public static GlobalResources Current { get; } = new GlobalResources();

        public event PropertyChangedEventHandler PropertyChanged;

        private int totalAlert;
        public int TotalAlert
        {
            get => totalAlert;
            set
            {
                totalAlert = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string name = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
