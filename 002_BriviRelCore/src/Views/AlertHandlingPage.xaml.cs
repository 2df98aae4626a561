using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using BriviRel.Entities.Webservice;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Sharpnado.MaterialFrame;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class AlertHandlingPage
    {
        /// <summary>
        /// Sets no BindingContext; bindings expect one exposing Alert, HandlingContent and both
        /// commands.
        /// </summary>
        public AlertHandlingPage()
        {
            InitializeComponent();
        }
    }
}
