using BriviRel.Service;
using BriviRel.Utilities;
using Prism.Services;
using Syncfusion.SfBusyIndicator.XForms;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XmlFormatting = System.Xml.Formatting;
using BriviRel.Entities;

namespace BriviRel.Core.Views
{
    public partial class SendEngineControlPage : ContentPage
    {        
    }
}
