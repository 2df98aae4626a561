using Xamarin.Forms;

namespace BriviRel.Core.Views.Expense
{
    /// <summary>What the page's file (the row template only) lacks: its constructor, which loads the XAML and gives the list its rows.</summary>
    public partial class ExpenseDetailsPage
    {
        public ExpenseDetailsPage()
        {
            InitializeComponent();
            listMenu.ItemTemplate = new DataTemplate(LoadDataTemplate);
        }
    }
}
