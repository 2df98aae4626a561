using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>The items chosen in ComboboxMultiSelectPage; view models take them in ViewModelBase.UpdateMultiCombobox.</summary>
    public class SelectMultiComboboxEvent : PubSubEvent<ComboboxMultiResponse> { }
}
