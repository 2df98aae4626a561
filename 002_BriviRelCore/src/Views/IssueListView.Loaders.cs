using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// The names InitializeComponent fills (the view as "root", the list) and the loaders of the
    /// list's templates, which build the rows with IssueItemTemplate and CreateLoadMoreTemplate.
    /// </summary>
    public partial class IssueListView
    {
        private IssueListView root;

        private SfListView listInprocess;

        /// <summary>Loads an issue row; the row's star finds the view model through the name "root".</summary>
        private sealed class ItemTemplateLoader
        {
            public object[] parentValues;

            public IssueListView root;

            public object LoadDataTemplate()
            {
                if (root.FindByName<object>("root") == null)
                {
                    var scope = NameScope.GetNameScope(root) as NameScope;
                    if (scope == null)
                    {
                        scope = new NameScope();
                        NameScope.SetNameScope(root, scope);
                    }
                    ((INameScope)scope).RegisterName("root", root);
                }
                return new IssueItemTemplate(root).LoadDataTemplate();
            }
        }

        /// <summary>Loads the spinner shown while more issues load.</summary>
        private sealed class LoadMoreTemplateLoader
        {
            public object[] parentValues;

            public IssueListView root;

            public object LoadDataTemplate() => root.CreateLoadMoreTemplate().CreateContent();
        }
    }
}
