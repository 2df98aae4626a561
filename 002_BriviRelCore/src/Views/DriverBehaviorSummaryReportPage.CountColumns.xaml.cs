using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class DriverBehaviorSummaryReportPage : ContentPage
    {
        /// <summary>
        /// Builds the cell for the behaviour name, centred both ways and filling the cell.
        /// </summary>
        internal object LoadBehaviorTemplate()
        {
            var behaviorLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
            };
            // Binds to the row object's Behavior member; each call builds a new label, so every
            // cell gets its own view.
            behaviorLabel.SetBinding(Label.TextProperty, "Behavior");

            return behaviorLabel;
        }

        /// <summary>
        /// Create Number violations header template
        /// </summary>
        internal object LoadDataTemplate()
        {
            var behaviorHeader = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold")
            };

            // A dynamic resource reference, so the header picks up the font if the
            // "myFontLatoBold" resource is replaced at runtime; with no such resource the label
            // keeps its default family.
            behaviorHeader.SetDynamicResource(Label.FontFamilyProperty, "myFontLatoBold");
            // Fixed header text, not bound or taken from a resource, so it never changes with the
            // row data or the device language.
            behaviorHeader.Text = "Số lần";

            return behaviorHeader;
        }

        /// <summary>
        /// Builds the count cell, not a header, despite the variable name.
        /// </summary>
        internal object LoadDataTemplate2()
        {
            var countViolationHeader = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter()
                    .ConvertFromInvariantString("Center"),
            };
            // A dynamic resource reference rather than a fixed size, so a change to "FontSize10"
            // reaches cells already built.
            countViolationHeader.SetDynamicResource(Label.FontSizeProperty, "FontSize10");
            // Binds to the row object's CountViolation member; a row without that member leaves
            // the cell empty rather than throwing.
            countViolationHeader.SetBinding(Label.TextProperty, "CountViolation");

            return countViolationHeader;
        }

        internal object LoadDataTemplate3()
        {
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
            // Fixed header text for the view column, set the same way as the count header and not
            // bound to any row.
            btnViewMapHeader.Text = "Xem";

            return btnViewMapHeader;
        }

    }
}
