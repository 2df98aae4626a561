namespace BriviRel.Core.Views
{
    using BriviRel.Core.Controls;
    using BriviRel.Core.DataGridBase;
    using BriviRel.Core.ViewModels;
    using BriviRel.Entities;
    using BriviRel.Utilities;
    using Syncfusion.SfDataGrid.XForms;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using AppResource = BriviRel.Service.Resource.AppResources;

    /// <summary>
    /// Send Engine Control page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendEngineControlPage : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SendEngineControlPage"/> class.
        /// </summary>
        public SendEngineControlPage()
        {
            // Builds the controls declared in this page's XAML. Named elements stay null until it
            // runs, so it must come before any code that uses them.
            this.InitializeComponent();
        }
    }
}
