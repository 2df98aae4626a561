using BriviRel.Entities;
using BriviRel.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.Data.Extensions;
using Xamarin.Essentials;
using Prism.Navigation;
using Syncfusion.DataSource.Extensions;
using Prism.Events;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Newtonsoft.Json;
using Microsoft.AppCenter.Crashes;
using BriviRel.Core.Helpers;
using System.Linq.Expressions;

namespace BriviRel.Core.Views
{
    public partial class ActivityDetailsReportPage : ContentPage
    {
        private static View CreateTimeActiveHeader()
        {
            return CreateHeaderLabel("DetailsReport_Table_TimeActive");
        }

        private View CreateTotalTimesCell()
        {
            var label = new Label
            {
                FontSize = (double)FindStaticResource("FontSize10"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The escaped colon keeps ':' a literal separator, which TimeSpan custom format
            // strings require.
            label.SetBinding(Label.TextProperty, new Binding("TotalTimes", stringFormat: "{0:hh\\:mm}"));
            return label;
        }

        private static View CreateKmGpsHeader()
        {
            return CreateHeaderLabel("DetailsReport_Table_KmGPS");
        }

        private static Label CreateHeaderLabel(string textKey)
        {
            // The caption is looked up once when the label is built and stored as a plain string,
            // so it does not follow later language changes.
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = textKey }).ProvideValue(null)
            };
            // This is a dynamic resource, unlike the font size, so the colour tracks later changes
            // to "WhiteColor".
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }

        /// <summary>
        /// Page resources override application ones. A key found in neither makes the application
        /// indexer throw.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
