using Prism.Events;

namespace BriviRel.Core
{
    /// <summary>Published with the company's id when the user chooses the company to work in.</summary>
    public class SelectedCompanyEvent : PubSubEvent<int> { }
}
