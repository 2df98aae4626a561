/*
 * Builds in code the visual tree for one driver-behavior item: a black-backed image in the upper
 * row above a stack of icon-and-text rows, all inside a bordered frame 300 units high. Each row's
 * label is bound to a property of the item's binding context, and two of them go through
 * converters looked up by key. Resource lookup walks parentValues in order and then falls back to
 * the application resources, so parentValues must be set before LoadDataTemplate runs, or the loop
 * throws on null.
 */
using BriviRel.Core.Models;
using BriviRel.Core.ViewModels;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DriverBehaviorDetailReportPage : ContentPage
    {
        private sealed partial class BehaviorItemTemplate
        {
            /// <summary>
            /// Elements searched in order by FindResource; the first one whose Resources holds the
            /// key wins over later ones and over the application.
            /// </summary>
            internal object[] parentValues;

            internal DriverBehaviorDetailReportPage root;

            internal object LoadDataTemplate()
            {
                var image = new CachedImage
                {
                    Aspect = Aspect.Fill
                };
                // One-way binding, so the image follows changes to the context's Image value but
                // never writes back.
                image.SetBinding(CachedImage.SourceProperty, new Binding("Image", BindingMode.OneWay));

                var imageGrid = new Grid
                {
                    Padding = new Thickness(2),
                    BackgroundColor = Color.Black,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { image }
                };
                // Row 0 is the star row of contentGrid, so the image gets whatever height the info
                // rows leave inside the 300-high frame.
                Grid.SetRow(imageGrid, 0);

                var infoStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10, 5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 5,
                    Children = {
                        CreateInfoRow("ic_warningcircle.png",
                            new Binding(".", converter: (IValueConverter)FindResource("AICamBehaviorConverter"))),
                        CreateInfoRow("ic_blueclock.png",
                            new Binding("Time", converter: (IValueConverter)FindResource("UnixTimeToDateTimeConverter"))),
                        CreateInfoRow("car_blue.png", new Binding("Vehicle")),
                        CreateInfoRow("ic_driver.png", new Binding("DriverName")),
                        CreateInfoRow("ic_redlocation.png", new Binding("Address")),
                    }
                };
                Grid.SetRow(infoStack, 1);

                var contentGrid = new Grid
                {
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto"),
                    RowSpacing = 0,
                    BackgroundColor = Color.Transparent,
                    Children = { imageGrid, infoStack }
                };

                return new Grid
                {
                    Children = {
                        new Frame
                        {
                            // Zero padding lets contentGrid reach the frame's border directly.
                            Content = contentGrid,
                            BorderColor = (Color)FindResource("GrayColor"),
                            Padding = new Thickness(0),
                            HeightRequest = 300,
                            HasShadow = false,
                        }
                    }
                };
            }

            /// <summary>
            /// Makes one row: a fixed 20 by 20 icon loaded from a file name, then a label that
            /// expands to take the rest of the width.
            /// </summary>
            private static StackLayout CreateInfoRow(string icon, Binding textBinding)
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                };
                label.SetBinding(Label.TextProperty, textBinding);

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = {
                        new CachedImage
                        {
                            Source = icon,
                            WidthRequest = 20,
                            HeightRequest = 20,
                        },
                        label
                    }
                };
            }

            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Parents that are not VisualElement, or have no Resources, are skipped rather
                    // than failing.
                    if (parent is VisualElement element
                        && element.Resources != null
                        && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                // Reached only when no element in parentValues holds the key.
                return Application.Current.Resources[key];
            }
        }
    }
}
