/*
 * Builds a DataTemplate that produces a centred, bold photo header label with translated text and
 * a theme-driven colour.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : ContentPage
    {
        public DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs on each instantiation, so every use gets its own Label.
            return new DataTemplate(() =>
            {
                var h = new Label
                {
                    Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "ReportBusiness_Header_Photo" }).ProvideValue(null),
                    XAlign = TextAlignment.Center,
                    YAlign = TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                // Bound as a dynamic resource, so the text colour follows later changes to
                // "WhiteColor".
                h.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
                return h;
            });
        }
    }
}
