/*
 * Builds in code the view tree for one recording entry in a list. It is a bordered frame over a
 * two-row grid: a thumbnail with a centred play icon on top, and below it a bar showing channel
 * name, start and end time, plus an upload icon. Values come from bindings against each row's
 * item. Only the upload tap looks elsewhere: it reaches a command on the binding context of the
 * page element named "root".
 */
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class DevicePlaybackPage : ContentPage
	{
        /// <summary>
        /// Each call returns a fresh, unshared tree, so the method can serve as the factory a
        /// DataTemplate calls once per row. It needs the GrayColor and TimeSecondConverter
        /// application resources; a missing key makes the indexer throw.
        /// </summary>
        public object LoadDataTemplate()
        {
            var root = new Grid();

            var frame = new Frame
            {
                Padding = 0,
                BorderColor = (Color)Application.Current.Resources["GrayColor"],
                HasShadow = false,
                HeightRequest = 270
            };

            // The Auto row is sized to the detail bar first, and the Star row gives the media area
            // all remaining height within the 270 frame.
            var grdMain = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }, new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) } },
                RowSpacing = 0,
            };

            #region View image
            // No row is set, so this lands in row 0; the 2-unit padding shows as a thin black edge
            // around the image.
            var grdMedia = new Grid()
            {
                Padding = 2,
                BackgroundColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            var imgMedia = new FFImageLoading.Forms.CachedImage()
            {
                Aspect = Aspect.Fill
            };
            imgMedia.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Image", BindingMode.OneWay));

            grdMedia.Children.Add(imgMedia);

            // The play icon only decorates the thumbnail; it has no gesture of its own.
            var viewPlay = new BriviRel.Core.Controls.IconView
            {
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_play",
                VerticalOptions = LayoutOptions.Center,
            };
            // A dynamic resource rather than a fixed colour, so replacing WhiteColor at runtime
            // recolours every row's icon.
            viewPlay.SetDynamicResource(BriviRel.Core.Controls.IconView.ForegroundProperty, "WhiteColor");

            grdMedia.Children.Add(viewPlay);

            grdMain.Children.Add(grdMedia);          

            #endregion

            #region ControlMedia
            var sltControlMedia = new StackLayout
            {
                HorizontalOptions= LayoutOptions.FillAndExpand,
                Padding = new Thickness(10, 5),                
                Orientation = StackOrientation.Horizontal
            };
            // Row 1 is the Auto row, so the bar keeps its natural height.
            Grid.SetRow(sltControlMedia, 1);

            // Fetched once and shared by both time spans below.
            var timeSecondConverter = (IValueConverter)Application.Current.Resources["TimeSecondConverter"];

            var spanChannelName = new Span();
            spanChannelName.SetBinding(Span.TextProperty, new Binding("ChannelName"));

            var spanStartTime = new Span();
            spanStartTime.SetBinding(Span.TextProperty, new Binding("StartTime", converter: timeSecondConverter));

            var spanEndTime = new Span();
            spanEndTime.SetBinding(Span.TextProperty, new Binding("EndTime", converter: timeSecondConverter));

            // With separators the label reads as "channel · start - end".
            var lblMediaDetail = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                StyleClass = new List<string> { "BoldText" },
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        spanChannelName,
                        new Span { Text = " · "},
                        spanStartTime,
                        new Span { Text = " - "},
                        spanEndTime,
                    }
                }
            };
            sltControlMedia.Children.Add(lblMediaDetail);
   
            // EndAndExpand pushes the icon group to the right end of the bar, away from the detail
            // label.
            var sltFunctionForMedia = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 15
            };

            var viewUploadQueue = new BriviRel.Core.Controls.IconView
            {
                Foreground = Color.FromRgba(47, 53, 66, 255),
                HeightRequest = 20,
                Source = "ic_cloud_upload.png",
                WidthRequest = 20,
            };

            var tap = new TapGestureRecognizer();
            // The source is the element registered as "root" in the page's name scope, not the
            // local Grid of that name, so the command comes from the page's context rather than
            // the row item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
            {
                Source = this.FindByName("root"),
                Path = "BindingContext.UploadToCloudInListTappedCommand"
            });
            // Path "." hands the row's own item to the command as its parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding { Path = "." });

            viewUploadQueue.GestureRecognizers.Add(tap);

            sltFunctionForMedia.Children.Add(viewUploadQueue);

            sltControlMedia.Children.Add(sltFunctionForMedia);

            grdMain.Children.Add(sltControlMedia);
            // The grid is placed in the frame only after both rows have been added.
            frame.Content = grdMain;
            #endregion       

            root.Children.Add(frame);

            return root;
        }
    }
}
