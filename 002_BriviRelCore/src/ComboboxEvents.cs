using BriviRel.Entities;
using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>ComboboxPage's answer: the item chosen; view models take it in ViewModelBase.UpdateCombobox.</summary>
    public class SelectComboboxEvent : PubSubEvent<ComboboxResponse> { }

    /// <summary>ComboboxMultiSelectPage's answer: the items chosen; view models take it in ViewModelBase.UpdateMultiCombobox.</summary>
    public class SelectMultiComboboxEvent : PubSubEvent<ComboboxMultiResponse> { }
}
