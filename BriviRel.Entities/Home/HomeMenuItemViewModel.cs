using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BriviRel.Entities
{
    /// <summary>
    /// An item of the home menu as the pages show it: the server's item, whose favourite and
    /// "other" marks are raised to the views as the user ticks them.
    /// </summary>
    public class HomeMenuItemViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public int PK_MenuItemID { get; set; }

        /// <summary>The page the app opens for the item (or the tab it selects).</summary>
        public string MenuKey { get; set; }

        public string NameByCulture { get; set; }

        public string IconMobile { get; set; }

        private bool isOther;
        /// <summary>The item sits among the others, after the main ones.</summary>
        public bool IsOther
        {
            get => isOther;
            set => Set(ref isOther, value);
        }

        private bool isFavorited;
        public bool IsFavorited
        {
            get => isFavorited;
            set => Set(ref isFavorited, value);
        }
    }
}
