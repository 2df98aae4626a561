/*
 * Builds, in code, the visual tree for one video entry in a list: a bordered frame whose top row
 * shows a thumbnail with a centred play icon, and whose bottom row shows channel and time text
 * next to an upload icon. Every visible value is bound, so the binding context must be an item
 * exposing ImageUrl, Channel, VideoStartTime and VideoEndTime. The upload tap instead takes its
 * command from the enclosing DeviceTab's binding context and passes the item as the parameter.
 * Application resources supply two converters and two colours.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BriviRel.Core.ViewModels;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using static Xamarin.Forms.PlatformConfiguration.TizenSpecific.Application;
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.ViewModels.Camera;
using Prism.Navigation;
using FFImageLoading.Forms;

namespace BriviRel.Core.Views
{
    /// <summary>
    /// Xamarin Page DeviceTab
    /// </summary>
    public partial class DeviceTab : ContentPage, INavigationAware
    {
        private sealed partial class VideoItemTemplate
        {
            internal object LoadDataTemplate()
            {
                // The resource indexer is read while the tree is built, so a missing key or a
                // wrongly typed value throws here rather than when drawing.
                var resources = Xamarin.Forms.Application.Current.Resources;

                var thumbnail = new CachedImage
                {
                    Aspect = Xamarin.Forms.Aspect.Fill
                };
                // OneWay lets the thumbnail follow later ImageUrl changes on the item.
                thumbnail.SetBinding(CachedImage.SourceProperty, new Binding("ImageUrl", BindingMode.OneWay));

                var playIcon = new IconView
                {
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // A dynamic resource keeps following WhiteColor if it is replaced later, unlike
                // GrayColor below, which is read only once.
                playIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
                playIcon.SetValue(IconView.SourceProperty, "ic_play");

                var imageGrid = new Grid
                {
                    Padding = new Thickness(2),
                    BackgroundColor = Color.Black,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Both children sit in the grid's single cell. The later one is drawn on top, so
                // the play icon overlays the thumbnail.
                imageGrid.Children.Add(thumbnail);
                imageGrid.Children.Add(playIcon);

                var channelSpan = new Span();
                // Converter lookups run at build time, so both keys must already exist in the
                // application resources.
                channelSpan.SetBinding(Span.TextProperty, new Binding("Channel", converter: (IValueConverter)resources["CameraChanelNameConverter"]));

                var startTimeSpan = new Span();
                startTimeSpan.SetBinding(Span.TextProperty, new Binding("VideoStartTime", converter: (IValueConverter)resources["TimeSecondConverter"]));

                var endTimeSpan = new Span();
                endTimeSpan.SetBinding(Span.TextProperty, new Binding("VideoEndTime", converter: (IValueConverter)resources["TimeSecondConverter"]));

                var formattedText = new FormattedString();
                formattedText.Spans.Add(channelSpan);
                // The literal separators give text of the form channel · start - end.
                formattedText.Spans.Add(new Span { Text = " · " });
                formattedText.Spans.Add(startTimeSpan);
                formattedText.Spans.Add(new Span { Text = " - " });
                formattedText.Spans.Add(endTimeSpan);

                var infoLabel = new Xamarin.Forms.Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    StyleClass = new List<string> { "BoldText" },
                    FormattedText = formattedText
                };

                var uploadTap = new TapGestureRecognizer();
                // FindAncestor walks up the visual tree to the DeviceTab, so the command comes
                // from the page's view model, not the item's. It stays unresolved until the cell
                // is attached under that page.
                uploadTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.UploadToCloudInListTappedCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(DeviceTab))));
                // The path "." binds the parameter to the item itself, telling the command which
                // video was tapped.
                uploadTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var uploadIcon = new IconView
                {
                    HeightRequest = 20,
                    WidthRequest = 20
                };
                // Unlike the play icon, this colour is fixed and ignores theme resources.
                uploadIcon.SetValue(IconView.ForegroundProperty, Color.FromHex("#2F3542"));
                uploadIcon.SetValue(IconView.SourceProperty, "ic_cloud_upload.png");
                uploadIcon.GestureRecognizers.Add(uploadTap);

                var actionStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 15
                };
                actionStack.Children.Add(uploadIcon);

                var infoStack = new StackLayout
                {
                    Padding = new Thickness(10, 5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                // Row 1 is the Auto row. The image grid stays in row 0 by default.
                Grid.SetRow(infoStack, 1);
                infoStack.Children.Add(infoLabel);
                infoStack.Children.Add(actionStack);

                // The Star row takes whatever height the Auto info row leaves of the frame's 270
                // request.
                var contentGrid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 0
                };
                contentGrid.Children.Add(imageGrid);
                contentGrid.Children.Add(infoStack);

                var frame = new Frame
                {
                    Padding = new Thickness(0),
                    BorderColor = (Color)resources["GrayColor"],
                    HasShadow = false,
                    HeightRequest = 270,
                    Content = contentGrid
                };

                var rootGrid = new Grid();
                rootGrid.Children.Add(frame);
                return rootGrid;
            }
        }
    }
}
