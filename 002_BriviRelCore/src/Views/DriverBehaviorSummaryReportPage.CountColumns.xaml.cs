/*
 * Builds the Label views for the behavior and violation-count columns of the driver behavior
 * summary grid and the headers of the count and view columns. Each method creates a new centered
 * Label per call, so no instance is shared between cells, and returns it typed as object.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class DriverBehaviorSummaryReportPage : ContentPage
    {
        internal object LoadBehaviorTemplate()
        {
            // Both alignments come from parsing "Center" with TextAlignmentConverter, which gives
            // TextAlignment.Center, the same as assigning it directly.
            var behaviorLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
            };
            // The path resolves against the label's BindingContext, so the text shows the row
            // object's Behavior property and stays empty until a context is set.
            behaviorLabel.SetBinding(Label.TextProperty, "Behavior");

            return behaviorLabel;
        }

        /// <summary>
        /// Create Number violations header template
        /// </summary>
        internal object LoadCountViolationHeaderTemplate()
        {
            // The header differs from the count cell in its bold font attributes and fixed text
            // instead of a binding, so it does not depend on any row data.
            var countViolationHeader = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold")
            };

            // A dynamic resource is looked up by key in the resource dictionaries and re-applied
            // if that entry changes; if the key is absent the default font stays.
            countViolationHeader.SetDynamicResource(Label.FontFamilyProperty, "myFontLatoBold");
            countViolationHeader.Text = "Số lần";

            return countViolationHeader;
        }

        /// <summary>
        /// Builds the count cell.
        /// </summary>
        internal object LoadCountViolationCellTemplate()
        {
            var countViolationLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
            };
            // FontSize10 is set the same way, so cells follow theme changes to that resource.
            countViolationLabel.SetDynamicResource(Label.FontSizeProperty, "FontSize10");
            countViolationLabel.SetBinding(Label.TextProperty, "CountViolation");

            return countViolationLabel;
        }

        internal object LoadViewHeaderTemplate()
        {
            // Fixed header text for the view column, styled like the count header.
            var btnViewMapHeader = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold")
            };
            btnViewMapHeader.SetDynamicResource(Label.FontFamilyProperty, "myFontLatoBold");
            btnViewMapHeader.Text = "Xem";

            return btnViewMapHeader;
        }

    }
}
