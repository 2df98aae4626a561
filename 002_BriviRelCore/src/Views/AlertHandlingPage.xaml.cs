/*
 * Code-behind for a partial page whose only behavior is building its markup-defined layout on
 * construction.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Sharpnado.MaterialFrame;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class AlertHandlingPage
    {
        public AlertHandlingPage()
        {
            // Creates the elements declared in the markup, so named elements are unset until this
            // call returns.
            InitializeComponent();
        }
    }
}
