/*
 * Builds in code the visual tree for one vehicle row. The row is a white container holding a
 * two-row grid: the first row stacks a header (icon, code, forward badge) and a detail grid, with
 * an arrow laid over it, and the second row is a thin separator. Every data value reaches the row
 * through bindings to property paths on the row's binding context, so one tree shape serves any
 * item. Converters are fetched by key through FindResource, which tries parentValues and then
 * application resources. Each lookup happens once while the tree is built, so those resources must
 * already exist by then.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
 #pragma warning disable 0108
 using System;
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class BGTForwardPage : ContentPage
    {
        private sealed partial class VehicleRowTemplate
        {
            /// <summary>
            /// Returns the finished root as object; each call creates a fresh, independent set of
            /// views, and nothing is bound until a binding context is assigned to the root or
            /// inherited by it.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var pancakeView = new Xamarin.Forms.PancakeView.PancakeView();
                // Gives the row root its own name scope, so names registered inside one row stay
                // separate from those in other rows and on the page.
                Xamarin.Forms.Internals.NameScope.SetNameScope(pancakeView, new Xamarin.Forms.Internals.NameScope());
                pancakeView.Padding = new Thickness(0.0, 0.0, 0.0, 0.0);
                pancakeView.BackgroundColor = Color.White;

                var rootGrid = new Grid();
                // Row 0 takes all remaining height for the content, and row 1 is a fixed single
                // unit tall, which becomes the separator line.
                rootGrid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,1");
                rootGrid.VerticalOptions = LayoutOptions.Start;

                var contentStackLayout = new StackLayout();
                contentStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;

                var headerGrid = new Grid();
                // Auto columns and rows size to content: the icon spans both rows in column 0, the
                // code sits in row 0 and the forward badge in row 1 of column 1.
                headerGrid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto");
                headerGrid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto");

                var iconImage = new FFImageLoading.Forms.CachedImage();
                // A row span of 2 centres the 30-wide icon against both header lines instead of
                // only the first.
                iconImage.SetValue(Grid.RowSpanProperty, 2);
                iconImage.SetValue(Grid.ColumnProperty, 0);
                iconImage.SetValue(FFImageLoading.Forms.CachedImage.AspectProperty, Aspect.AspectFill);
                iconImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("IconImage"));
                iconImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                iconImage.SetValue(VisualElement.WidthRequestProperty, 30.0);
                headerGrid.Children.Add(iconImage);

                var isBGTCLabel = new Label();
                isBGTCLabel.SetValue(Grid.RowProperty, 0);
                isBGTCLabel.SetValue(Grid.ColumnProperty, 1);
                isBGTCLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                isBGTCLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                isBGTCLabel.SetValue(Label.MaxLinesProperty, 1);
                // The style class ties this label to a "BoldText" style, which has to exist in an
                // applicable resource dictionary to have any effect.
                isBGTCLabel.StyleClass = new List<string> { "BoldText" };
                isBGTCLabel.SetBinding(Label.TextProperty, new Binding("PrivateCode"));
                isBGTCLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                headerGrid.Children.Add(isBGTCLabel);

                var bgtForwardFrame = new Frame();
                bgtForwardFrame.SetValue(Grid.RowProperty, 1);
                bgtForwardFrame.SetValue(Grid.ColumnProperty, 1);
                bgtForwardFrame.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(5.0, 0.0, 5.0, 0.0));
                bgtForwardFrame.SetValue(VisualElement.BackgroundColorProperty, new Color(1, 0.7058823704719543, 0.6745098233222961, 1));
                bgtForwardFrame.SetValue(Frame.CornerRadiusProperty, 10.0f);
                bgtForwardFrame.SetValue(Frame.HasShadowProperty, false);
                bgtForwardFrame.SetValue(VisualElement.HeightRequestProperty, 20.0);
                bgtForwardFrame.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                // Visibility is driven by the same BGTForward value the inner label shows, passed
                // through the looked-up converter. If FindResource returns null, the cast gives a
                // null converter and the raw value is bound; a resource of another type throws
                // InvalidCastException here.
                var bgtForwardVisibleBinding = new Binding("BGTForward", converter: (IValueConverter)FindResource("StringToBoolConverter"));
                bgtForwardFrame.SetBinding(VisualElement.IsVisibleProperty, bgtForwardVisibleBinding);
                bgtForwardFrame.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);

                var bgtForwardLabel = new Label();
                bgtForwardLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                bgtForwardLabel.SetBinding(Label.TextProperty, new Binding("BGTForward"));
                bgtForwardLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                bgtForwardFrame.Content = bgtForwardLabel;
                headerGrid.Children.Add(bgtForwardFrame);
                contentStackLayout.Children.Add(headerGrid);

                var detailGrid = new Grid();
                detailGrid.Margin = new Thickness(10.0, 10.0, 10.0, 10.0);
                // Star sizes split the width 60/40; with 300 units available, column 0 gets 180
                // and column 1 gets 120.
                detailGrid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString(".6*,.4*");
                detailGrid.HorizontalOptions = LayoutOptions.Center;
                detailGrid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,Auto");
                detailGrid.VerticalOptions = LayoutOptions.Start;

                var provinceNameLabel = new Label();
                provinceNameLabel.SetValue(Grid.RowProperty, 0);
                provinceNameLabel.SetValue(Grid.ColumnSpanProperty, 2);
                provinceNameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                // The whole label's text colour depends on whether ProvinceName has data, while
                // the span below formats the same value for display.
                provinceNameLabel.SetBinding(Label.TextColorProperty, new Binding("ProvinceName", converter: (IValueConverter)FindResource("BGTHasDataColorConverter")));
                provinceNameLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                var provinceFormattedString = new FormattedString();
                var provinceTitleSpan = new Span();
                // The title span's text is assigned once while the tree is built, not bound, so it
                // does not follow later changes to the binding context.
                provinceTitleSpan.Text = new TranslateResourceExtension { Text = "BGTForward_Span_Dep_Mangament_Dot" }.ProvideValue(null);
                provinceFormattedString.Spans.Add(provinceTitleSpan);
                var provinceValueSpan = new Span();
                // A FormattedString concatenates spans in order, so the label reads title then
                // converted province value.
                provinceValueSpan.SetBinding(Span.TextProperty, new Binding("ProvinceName", converter: (IValueConverter)FindResource("BGTProvinceConverter")));
                provinceFormattedString.Spans.Add(provinceValueSpan);
                provinceNameLabel.SetValue(Label.FormattedTextProperty, provinceFormattedString);
                detailGrid.Children.Add(provinceNameLabel);

                var transportTypeNameLabel = new Label();
                transportTypeNameLabel.SetValue(Grid.RowProperty, 1);
                transportTypeNameLabel.SetValue(Grid.ColumnSpanProperty, 2);
                transportTypeNameLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                // The colour of this line is keyed off PK_TransportTypeID, not off the
                // TranportTypeName value shown in its span, so the two can disagree.
                transportTypeNameLabel.SetBinding(Label.TextColorProperty, new Binding("PK_TransportTypeID", converter: (IValueConverter)FindResource("BGTHasDataColorConverter")));
                transportTypeNameLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                var transportTypeFormattedString = new FormattedString();
                var transportTypeTitleSpan = new Span();
                transportTypeTitleSpan.Text = new TranslateResourceExtension { Text = "BGTForward_Span_Type" }.ProvideValue(null);
                transportTypeFormattedString.Spans.Add(transportTypeTitleSpan);
                var transportTypeValueSpan = new Span();
                // The path TranportTypeName is matched by name at run time; a property spelled
                // differently on the item simply yields no value rather than an error.
                transportTypeValueSpan.SetBinding(Span.TextProperty, new Binding("TranportTypeName", converter: (IValueConverter)FindResource("BGTTranportTypeConverter")));
                transportTypeFormattedString.Spans.Add(transportTypeValueSpan);
                transportTypeNameLabel.SetValue(Label.FormattedTextProperty, transportTypeFormattedString);
                detailGrid.Children.Add(transportTypeNameLabel);

                var seatWeightLabel = new Label();
                seatWeightLabel.SetValue(Grid.RowProperty, 2);
                seatWeightLabel.SetValue(Grid.ColumnProperty, 0);
                seatWeightLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                seatWeightLabel.SetBinding(Label.TextColorProperty, new Binding("Seat", converter: (IValueConverter)FindResource("BGTHasDataColorConverter")));
                seatWeightLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                // Spans read title, payload, "/", seat, so payload 5 and seat 4 render as the
                // title followed by the converted "5" and "4" joined by a slash. The colour
                // follows Seat only.
                var seatWeightFormattedString = new FormattedString();
                var seatWeightTitleSpan = new Span();
                seatWeightTitleSpan.Text = new TranslateResourceExtension { Text = "BGTForward_Span_Weight_Seat" }.ProvideValue(null);
                seatWeightFormattedString.Spans.Add(seatWeightTitleSpan);
                var payloadSpan = new Span();
                payloadSpan.SetBinding(Span.TextProperty, new Binding("Payload", converter: (IValueConverter)FindResource("BGTIsNullPayloadConverter")));
                seatWeightFormattedString.Spans.Add(payloadSpan);
                var separatorSpan = new Span();
                // The slash is constant text, so it shows even when the converter turns both
                // values into empty text.
                separatorSpan.Text = "/";
                seatWeightFormattedString.Spans.Add(separatorSpan);
                var seatSpan = new Span();
                seatSpan.SetBinding(Span.TextProperty, new Binding("Seat", converter: (IValueConverter)FindResource("BGTIsNullPayloadConverter")));
                seatWeightFormattedString.Spans.Add(seatSpan);
                seatWeightLabel.SetValue(Label.FormattedTextProperty, seatWeightFormattedString);
                detailGrid.Children.Add(seatWeightLabel);

                // Shares grid row 2 with the seat and weight line but sits in the narrower second
                // column, laying its label and image side by side.
                var AdditionalInfoStackLayout = new StackLayout();
                AdditionalInfoStackLayout.SetValue(Grid.RowProperty, 2);
                AdditionalInfoStackLayout.SetValue(Grid.ColumnProperty, 1);
                AdditionalInfoStackLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);

                var isBGTForwardLabel = new Label();
                isBGTForwardLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                isBGTForwardLabel.Text = new TranslateResourceExtension { Text = "BGTForward_Label_Is_BGTForward_Dot" }.ProvideValue(null);
                isBGTForwardLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                AdditionalInfoStackLayout.Children.Add(isBGTForwardLabel);

                var isBGTForwardImage = new FFImageLoading.Forms.CachedImage();
                isBGTForwardImage.SetValue(FFImageLoading.Forms.CachedImage.AspectProperty, Aspect.AspectFill);
                // The image source comes from IsBGTForward through a converter, so the converter
                // must produce something CachedImage accepts as a source.
                isBGTForwardImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("IsBGTForward", converter: (IValueConverter)FindResource("BGTIsForwardConverter")));
                isBGTForwardImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                isBGTForwardImage.SetValue(VisualElement.WidthRequestProperty, 20.0);
                AdditionalInfoStackLayout.Children.Add(isBGTForwardImage);
                detailGrid.Children.Add(AdditionalInfoStackLayout);
                contentStackLayout.Children.Add(detailGrid);
                rootGrid.Children.Add(contentStackLayout);

                // No Grid.Row is set, so the arrow defaults to row 0 and overlaps the content
                // stack; End alignment keeps it at the right edge.
                var arrowIconView = new IconView();
                arrowIconView.SetValue(View.MarginProperty, new Thickness(10.0, 10.0, 10.0, 10.0));
                // A dynamic resource tracks later changes to the "BlackColor" entry, unlike the
                // converters, which are resolved once by FindResource.
                arrowIconView.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
                arrowIconView.SetValue(VisualElement.HeightRequestProperty, 20.0);
                arrowIconView.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                // Rotation is in degrees around the view's centre, so the same image file is
                // reused at a 270-degree turn.
                arrowIconView.SetValue(VisualElement.RotationProperty, 270.0);
                arrowIconView.SetValue(IconView.SourceProperty, "ic_sortdown.png");
                arrowIconView.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                arrowIconView.SetValue(VisualElement.WidthRequestProperty, 20.0);
                rootGrid.Children.Add(arrowIconView);

                var separatorBoxView = new BoxView();
                // Placed in the one-unit row 1 with no explicit size, the box fills that thin row
                // across the full width as a divider.
                separatorBoxView.SetValue(Grid.RowProperty, 1);
                separatorBoxView.SetDynamicResource(VisualElement.BackgroundColorProperty, "GrayColor2");
                rootGrid.Children.Add(separatorBoxView);

                // Content is assigned last, after the whole subtree is assembled, and the
                // container itself is what the method returns.
                pancakeView.SetValue(ContentView.ContentProperty, rootGrid);
                return pancakeView;
            }

            /// <summary>
            /// Resolves a resource key to the first match found, or null. It checks each element of
            /// parentValues in enumeration order, then the application-level dictionary.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // Order matters: an element earlier in parentValues shadows any same-key
                    // resource defined on later elements or in the application.
                    foreach (var parent in parentValues)
                    {
                        // Entries that are not VisualElement, or that have no Resources
                        // dictionary, are skipped rather than failing the search.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                // The application is consulted only after no parent element had the key, and only
                // when an application instance and its resources exist.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                // Null means the key was not found anywhere. Callers cast it straight to
                // IValueConverter, which leaves the binding without a converter.
                return null;
            }
        }
    }
}
