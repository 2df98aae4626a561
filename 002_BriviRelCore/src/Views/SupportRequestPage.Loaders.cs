namespace BriviRel.Core.Views
{
    /// <summary>The name InitializeComponent fills (the page as "root") and the loader of a photo (LoadDataTemplate).</summary>
    public partial class SupportRequestPage
    {
        private SupportRequestPage root;

        private sealed class PhotoTemplateLoader
        {
            public SupportRequestPage root;

            public object LoadDataTemplate() => root.LoadDataTemplate();
        }
    }
}
