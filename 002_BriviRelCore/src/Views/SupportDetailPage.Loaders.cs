using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// The loaders of its two lists' rows: the guidance questions (CreateQuestionTemplate) and the lock-vehicle reasons
    /// (CreateQuestionItemView), whose options are built by CreateReasonItemTemplate.
    /// </summary>
    public partial class SupportDetailPage
    {
        /// <summary>One option of a question: its tick box and text.</summary>
        private object CreateOptionItemView() => CreateReasonItemTemplate().CreateContent();

        private sealed class SupportDetailTemplate
        {
            public object[] parentValues;

            public SupportDetailPage root;

            public object LoadDataTemplate() => root.CreateQuestionTemplate().CreateContent();
        }

        private sealed class LockVehicleSupportDetailTemplate
        {
            public object[] parentValues;

            public SupportDetailPage root;

            public object LoadDataTemplate() => root.CreateQuestionItemView();
        }
    }
}
