using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>The item chosen in ComboboxPage; view models take it in ViewModelBase.UpdateCombobox.</summary>
    public class SelectComboboxEvent : PubSubEvent<ComboboxResponse> { }
}
