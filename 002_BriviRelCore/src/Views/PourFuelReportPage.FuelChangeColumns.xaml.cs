/*
 * Builds grid column templates: bold, centered header labels for the liters and status columns,
 * and a centered cell label that shows each row's ChangingFuel value. Both headers come from
 * CreateHeaderLabel, which sets the text from a translation key.
 */
using BriviRel.Core.Helpers;
using BriviRel.Entities;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class PourFuelReportPage : ContentPage
    {
        /// <summary>
        /// Each read of this property makes a new DataTemplate, and its factory builds a new label
        /// each time the template is used.
        /// </summary>
        private DataTemplate LitersHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("PourFuelReport_Label_CheckBox_Liters"));

        private DataTemplate ChangingFuelCellTemplate => new DataTemplate(() =>
        {
            var label = new Label
            {
                FontSize = (double)Application.Current.Resources["FontSize10"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The path is relative to the cell's binding context, so each row's cell shows that
            // row's ChangingFuel.
            label.SetBinding(Label.TextProperty, "ChangingFuel");
            return label;
        });

        private DataTemplate StatusHeaderTemplate => new DataTemplate(() => CreateHeaderLabel("PourFuelReport_Table_Status"));

        private static Label CreateHeaderLabel(string textKey)
        {
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = textKey }).ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource keeps the color in step with later changes to WhiteColor, whereas
            // the cell's font size is read once.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }
    }
}
