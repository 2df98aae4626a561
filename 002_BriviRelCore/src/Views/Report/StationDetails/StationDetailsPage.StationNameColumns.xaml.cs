/*
 * Builds the column templates for the station report grid. Two header templates share one bold,
 * centered label factory whose text comes from a translation key. A cell template shows each row's
 * Name in a centered label wrapped in a stack layout. The constructor also makes the calendar mark
 * every touch as handled. Each template's lambda runs once for every view created from that
 * template.
 */
using System;
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views.Report.StationDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StationDetailsPage : ContentPage
    {
        public StationDetailsPage()
        {
            InitializeComponent();

            // The local handler sets Handled on every touch the calendar raises, so no touch
            // reaches the calendar unmarked.
            sfCalendarStation.Touch += new EventHandler<Syncfusion.SfCalendar.XForms.TouchEventArgs>(OnSfCalendarTouch);

            void OnSfCalendarTouch(object sender, Syncfusion.SfCalendar.XForms.TouchEventArgs e)
            {
                e.Handled = true;
            }
        }

        private void datagrid(object sender, Syncfusion.SfDataGrid.XForms.GridRecordClickEventArgs e)
        {

        }

        private static DataTemplate CreateStationNameHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ReportStation_Header_TitleStationName"));
        }

        private DataTemplate CreateStationNameCellTemplate()
        {
            return new DataTemplate(() =>
            {
                object fontSize;
                // Page resources win, and the application dictionary is consulted only when the
                // page lacks FontSize10. The value must exist and be a double, because the cast
                // below unboxes it.
                if (!Resources.TryGetValue("FontSize10", out fontSize))
                    Application.Current.Resources.TryGetValue("FontSize10", out fontSize);

                var label = new Label
                {
                    FontSize = (double)fontSize,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Binds to the Name property of whatever object the grid sets as the cell's
                // binding context.
                label.SetBinding(Label.TextProperty, "Name");

                var layout = new StackLayout();
                layout.Children.Add(label);
                return layout;
            });
        }

        private static DataTemplate CreateMinutesInStationHeaderTemplate()
        {
            return new DataTemplate(() => CreateHeaderLabel("ReportStation_Header_TitleMinutesInStatione"));
        }

        private static Label CreateHeaderLabel(string textKey)
        {
            // The translated text is resolved once, when the label is built, and stored as a plain
            // string rather than bound.
            var label = new Label
            {
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = textKey }).ProvideValue(null),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Unlike the fixed text, a dynamic resource follows later changes to WhiteColor in the
            // resource dictionaries.
            label.SetDynamicResource(Label.TextColorProperty, "WhiteColor");
            return label;
        }
    }
}
