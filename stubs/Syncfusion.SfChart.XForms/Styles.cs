// Stand-in for Syncfusion.SfChart.XForms (not served by any registry here): label, line, title,
// legend, colour and marker settings of a chart, held as bindable values. They are Elements so that
// DynamicResource/SetDynamicResource work on them once they are attached to a chart.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class ChartLabelStyle : Element
    {
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ChartLabelStyle), Color.Default);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(ChartLabelStyle), 12d);

        public static readonly BindableProperty MarginProperty =
            BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(ChartLabelStyle), default(Thickness));

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }
    }

    public class ChartAxisLabelStyle : ChartLabelStyle
    {
        public static readonly BindableProperty LabelFormatProperty =
            BindableProperty.Create(nameof(LabelFormat), typeof(string), typeof(ChartAxisLabelStyle), null);

        public static readonly BindableProperty LabelAlignmentProperty =
            BindableProperty.Create(nameof(LabelAlignment), typeof(ChartAxisLabelAlignment), typeof(ChartAxisLabelStyle), ChartAxisLabelAlignment.Center);

        public static readonly BindableProperty WrappedLabelAlignmentProperty =
            BindableProperty.Create(nameof(WrappedLabelAlignment), typeof(ChartAxisLabelAlignment), typeof(ChartAxisLabelStyle), ChartAxisLabelAlignment.Start);

        public static readonly BindableProperty LabelsPositionProperty =
            BindableProperty.Create(nameof(LabelsPosition), typeof(AxisElementPosition), typeof(ChartAxisLabelStyle), AxisElementPosition.Outside);

        public static readonly BindableProperty MaxWidthProperty =
            BindableProperty.Create(nameof(MaxWidth), typeof(double), typeof(ChartAxisLabelStyle), double.NaN);

        public static readonly BindableProperty BorderThicknessProperty =
            BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(ChartAxisLabelStyle), default(Thickness));

        public string LabelFormat
        {
            get { return (string)GetValue(LabelFormatProperty); }
            set { SetValue(LabelFormatProperty, value); }
        }

        public ChartAxisLabelAlignment LabelAlignment
        {
            get { return (ChartAxisLabelAlignment)GetValue(LabelAlignmentProperty); }
            set { SetValue(LabelAlignmentProperty, value); }
        }

        public ChartAxisLabelAlignment WrappedLabelAlignment
        {
            get { return (ChartAxisLabelAlignment)GetValue(WrappedLabelAlignmentProperty); }
            set { SetValue(WrappedLabelAlignmentProperty, value); }
        }

        public AxisElementPosition LabelsPosition
        {
            get { return (AxisElementPosition)GetValue(LabelsPositionProperty); }
            set { SetValue(LabelsPositionProperty, value); }
        }

        public double MaxWidth
        {
            get { return (double)GetValue(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }
    }

    public class ChartLegendLabelStyle : ChartLabelStyle
    {
    }

    public class ChartTitle : ChartLabelStyle
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ChartTitle), null);

        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ChartTitle), Color.Default);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(ChartTitle), null);

        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(ChartTitle), FontAttributes.None);

        public static readonly BindableProperty TextAlignmentProperty =
            BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(ChartTitle), TextAlignment.Center);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public FontAttributes FontAttributes
        {
            get { return (FontAttributes)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }
    }

    public class ChartLineStyle : Element
    {
        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(ChartLineStyle), Color.Default);

        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(double), typeof(ChartLineStyle), 1d);

        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        public double StrokeWidth
        {
            get { return (double)GetValue(StrokeWidthProperty); }
            set { SetValue(StrokeWidthProperty, value); }
        }
    }

    public class ChartAxisTickStyle : ChartLineStyle
    {
    }

    public class ChartLegend : Element
    {
        public static readonly BindableProperty DockPositionProperty =
            BindableProperty.Create(nameof(DockPosition), typeof(LegendPlacement), typeof(ChartLegend), LegendPlacement.Top);

        public static readonly BindableProperty IconWidthProperty =
            BindableProperty.Create(nameof(IconWidth), typeof(double), typeof(ChartLegend), 12d);

        public static readonly BindableProperty IconHeightProperty =
            BindableProperty.Create(nameof(IconHeight), typeof(double), typeof(ChartLegend), 12d);

        public static readonly BindableProperty ToggleSeriesVisibilityProperty =
            BindableProperty.Create(nameof(ToggleSeriesVisibility), typeof(bool), typeof(ChartLegend), false);

        public static readonly BindableProperty LabelStyleProperty =
            BindableProperty.Create(nameof(LabelStyle), typeof(ChartLegendLabelStyle), typeof(ChartLegend), null,
                propertyChanged: ChartParts.Adopt,
                defaultValueCreator: bindable => ChartParts.Attach(bindable, new ChartLegendLabelStyle()));

        public LegendPlacement DockPosition
        {
            get { return (LegendPlacement)GetValue(DockPositionProperty); }
            set { SetValue(DockPositionProperty, value); }
        }

        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        public double IconHeight
        {
            get { return (double)GetValue(IconHeightProperty); }
            set { SetValue(IconHeightProperty, value); }
        }

        public bool ToggleSeriesVisibility
        {
            get { return (bool)GetValue(ToggleSeriesVisibilityProperty); }
            set { SetValue(ToggleSeriesVisibilityProperty, value); }
        }

        public ChartLegendLabelStyle LabelStyle
        {
            get { return (ChartLegendLabelStyle)GetValue(LabelStyleProperty); }
            set { SetValue(LabelStyleProperty, value); }
        }
    }

    // Colours given to the series (or, for one series with its own model, to its points) in order.
    public class ChartColorCollection : List<Color>
    {
    }

    public class ChartColorModel : Element
    {
        public static readonly BindableProperty PaletteProperty =
            BindableProperty.Create(nameof(Palette), typeof(ChartColorPalette), typeof(ChartColorModel), ChartColorPalette.Metro);

        public static readonly BindableProperty CustomBrushesProperty =
            BindableProperty.Create(nameof(CustomBrushes), typeof(IList<Color>), typeof(ChartColorModel), null,
                defaultValueCreator: bindable => new ChartColorCollection());

        public ChartColorPalette Palette
        {
            get { return (ChartColorPalette)GetValue(PaletteProperty); }
            set { SetValue(PaletteProperty, value); }
        }

        public IList<Color> CustomBrushes
        {
            get { return (IList<Color>)GetValue(CustomBrushesProperty); }
            set { SetValue(CustomBrushesProperty, value); }
        }
    }

    /// <summary>
    /// This stub's marker holds no settings at all. The real ChartDataMarker carries options such
    /// as ShowLabel, ShowMarker and a label style.
    /// </summary>
    public class ChartDataMarker : Element
    {
    }

    public class NumericalStripLine : Element
    {
        public static readonly BindableProperty StartProperty =
            BindableProperty.Create(nameof(Start), typeof(double), typeof(NumericalStripLine), 0d);

        public static readonly BindableProperty WidthProperty =
            BindableProperty.Create(nameof(Width), typeof(double), typeof(NumericalStripLine), 0d);

        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(NumericalStripLine), Color.Default);

        public double Start
        {
            get { return (double)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }

        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }
    }

    // Sub-parts of a chart get their owner as parent, so dynamic resources and the binding context
    // reach them.
    internal static class ChartParts
    {
        public static void Adopt(BindableObject owner, object oldValue, object newValue)
        {
            if (oldValue is Element oldPart && oldPart.Parent == owner)
            {
                oldPart.Parent = null;
            }
            if (newValue is Element newPart && owner is Element parent)
            {
                newPart.Parent = parent;
            }
        }

        public static T Attach<T>(BindableObject owner, T part) where T : Element
        {
            part.Parent = owner as Element;
            return part;
        }
    }
}
