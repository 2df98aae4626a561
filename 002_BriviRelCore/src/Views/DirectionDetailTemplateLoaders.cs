namespace BriviRel.Core.Views
{
    public partial class DirectionDetailForPointPage
    {
        private sealed partial class ExpenseRowTemplate
        {
            /// <summary>The row's ancestors, nearest first, whose resources and names the row finds.</summary>
            internal object[] parentValues = new object[0];
        }
    }

    public partial class DirectionDetailForRoutePage
    {
        private sealed partial class ExpenseRowTemplate
        {
            /// <summary>The page, whose resources and names the row finds.</summary>
            internal object root;
        }
    }
}
