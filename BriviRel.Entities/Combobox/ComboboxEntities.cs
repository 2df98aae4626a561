using System.Collections.Generic;
using System.ComponentModel;

namespace BriviRel.Entities
{
    /// <summary>An item offered by a picker: its key, the text shown and whether it is ticked.</summary>
    public class ComboboxRequest : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public object Key { get; set; }

        public string Value { get; set; }

        private bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
                }
            }
        }
    }

    /// <summary>The item chosen in ComboboxPage, with the tag of the question; also an entry of the lists the server offers to choose from.</summary>
    public class ComboboxResponse
    {
        public object Key { get; set; }

        public string Value { get; set; }

        public short ComboboxType { get; set; }
    }

    /// <summary>One of the items chosen in ComboboxMultiSelectPage.</summary>
    public class ComboboxMtResponse
    {
        public object Key { get; set; }

        public string Value { get; set; }

        public short ComboboxType { get; set; }
    }

    /// <summary>The pickers' tags of the playback pages: the channels of a multi-channel playback (ComboboxMultiSelectPage).</summary>
    public enum ComboboxView
    {
        MultiSelect = 33
    }

    /// <summary>The items chosen in ComboboxMultiSelectPage, with the tag of the question.</summary>
    public class ComboboxMultiResponse
    {
        public short ComboboxType { get; set; }

        public List<ComboboxMtResponse> ListData { get; set; } = new List<ComboboxMtResponse>();
    }
}
