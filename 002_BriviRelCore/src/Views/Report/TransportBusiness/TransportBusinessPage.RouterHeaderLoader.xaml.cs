/*
 * Builds the router header as a bold label, centered on both axes, whose text comes from a
 * translation key and whose color follows a dynamic resource. The nested template exposes one
 * method that makes a new label on each call.
 */
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using BriviRel.Core.ViewModels.Report.TransportBusiness;
using BriviRel.Entities;
using FFImageLoading.Svg.Forms;

using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class TransportBusinessPage : Xamarin.Forms.ContentPage
    {
        private sealed partial class RouterHeaderTemplate
        {
            /// <summary>
            /// Returns the label typed as object, and no instance is reused between calls.
            /// </summary>
            internal object LoadDataTemplate()
            {
                global::Xamarin.Forms.Label @__scbl;
                {
                    var @__scbl__f = new global::Xamarin.Forms.Label { }; @__scbl__f.SetValue(Xamarin.Forms.Label.FontAttributesProperty, new Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold")); @__scbl__f.SetValue(Xamarin.Forms.Label.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand); @__scbl = @__scbl__f;
                }

                #region Setter: Label.Text = {i18n:TranslateResource ReportBusiness_Header_Router}
                // ProvideValue gets a null service provider, so the key must resolve without XAML
                // context. The text is set once here.
                @__scbl.Text = (string)((Xamarin.Forms.Xaml.IMarkupExtension)new BriviRel.Core.Helpers.TranslateResourceExtension { Text = "ReportBusiness_Header_Router" }).ProvideValue(null);
                #endregion

                #region Setter: Label.TextColor = {DynamicResource WhiteColor}
                // The color stays linked to WhiteColor, so replacing that resource later recolors
                // the label.
                @__scbl.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "WhiteColor");
                #endregion

                #region Setter: Label.VerticalOptions = LayoutOptions.FillAndExpand
                @__scbl.SetValue(Xamarin.Forms.Label.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.FillAndExpand);
                #endregion

                #region Setter: Label.XAlign = Center
                // Centers the text within the area that FillAndExpand stretches both ways.
                @__scbl.SetValue(Xamarin.Forms.Label.XAlignProperty, new Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                #endregion

                #region Setter: Label.YAlign = Center
                @__scbl.SetValue(Xamarin.Forms.Label.YAlignProperty, new Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
                #endregion

                return @__scbl;
            }
        }

    }
}
