/*
 * Builds, in code, the view for one camera-channel row. The row is a three-column grid: a channel
 * label, a tappable preview image, and a category picker above image and video toggles, with a
 * thin separator underneath. Every displayed value binds to a property of the row item (Channel,
 * PreviewImage, ChannelCategoryName, IsImage, IsVideo). Taps go to commands on the binding context
 * of an element named "root", which FindReference locates through the name scopes of the parent
 * values, and each command receives the tapped item. Colors come from FindResource, which checks
 * the parent values before the application resources, and the check-box scale depends on the
 * runtime platform.
 */
namespace BriviRel.Core.Views
{
    using System.Collections.Generic;
    using BriviRel.Core.Controls;
    using BriviRel.Core.Effects;
    using FFImageLoading.Forms;
    using Syncfusion.XForms.Buttons;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    /// <summary>
    /// The code-behind of <see cref="ChangeCameraChannelPage"/>.
    /// </summary>
    public partial class ChangeCameraChannelPage : ContentPage
    {
        /// <summary>
        /// The item template of a camera channel.
        /// </summary>
        private sealed partial class ChannelItemTemplate
        {
            #region Methods
            #region LoadDataTemplate
            /// <summary>
            /// Build the content of the camera channel item template.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Outer row grid. The columns split the width 0.15 : 0.25 : 0.6, so a
                // 400-unit-wide row gives 60, 100 and 240. Row 0 takes the remaining height, and
                // row 1 is fixed at 1 unit for the separator added at the end.
                var grp = new Grid()
                {
                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(0.6, GridUnitType.Star) } },
                    ColumnSpacing = 0,
                    RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }, new RowDefinition { Height = new GridLength(1) } },
                    RowSpacing = 0,
                };

                // ID CHANNEL

                var stkTime = new StackLayout
                {
                    Padding = new Thickness(0, 10),
                };

                var lblChannel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                // The binding context is the list item the template is applied to, so this shows
                // that item's Channel value.
                lblChannel.SetBinding(Label.TextProperty, "Channel");

                stkTime.Children.Add(lblChannel);

                // Insertion order matters: this stack becomes Children[0], and the column span set
                // at the end relies on the separator being at index 3.
                grp.Children.Add(stkTime, 0, 0);

                // PREVIEW IMAGE

                var stklocation = new StackLayout
                {
                    Padding = new Thickness(0, 10),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // The tap recognizer is attached to this wrapper grid, so a tap anywhere inside
                // it, including on the image, fires the command.
                var innerStackLayout = new Grid
                {
                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                };

                var tapRecognizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // The command is looked up on the BindingContext of the element named "root" in
                // the parent name scopes, not on the row item. That element is not the local Grid
                // named root further down. The lookup runs once, when this content is built.
                tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewImageCommand", source: this.FindReference("root")));
                // "." binds the parameter to the row's own binding context, so the command
                // receives the tapped channel item.
                tapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                innerStackLayout.GestureRecognizers.Add(tapRecognizer);

                // ErrorPlaceholder is shown in place of the bound PreviewImage when that source
                // fails to load.
                var previewImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    ErrorPlaceholder = "avatar_default.png",
                    HeightRequest = 80,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                previewImage.SetBinding(CachedImage.SourceProperty, "PreviewImage");

                innerStackLayout.Children.Add(previewImage, 0, 0);

                stklocation.Children.Add(innerStackLayout);

                grp.Children.Add(stklocation, 1, 0);

                // CHANEL CATEGORY

                var stkChanelCategory = new StackLayout
                {
                    Padding = new Thickness(15, 10),
                };

                // Stacks the category picker (row 0) above the image/video toggles (row 1). Both
                // rows size to their content, with 10 units between them.
                var root = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), }, },
                    ColumnSpacing = 0,
                    RowDefinitions = { new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }, new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) } },
                    RowSpacing = 10
                };

                // FindResource returns an object that is unboxed to Color here. A stored value of
                // any other type, or null, makes the cast throw while the template is being built.
                var border = new Frame
                {
                    Padding = new Thickness(5, 0, 7, 0),
                    BorderColor = (Color)this.FindResource("GrayColor2"),
                    CornerRadius = 18,
                    HasShadow = false,
                    HeightRequest = 36,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 36,
                };

                var border_tapRecognizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Uses the same routing as the preview tap: SelectCameraChannelCategoryCommand on
                // the "root" element's context receives the row item.
                border_tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectCameraChannelCategoryCommand", source: this.FindReference("root")));
                border_tapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                border.GestureRecognizers.Add(border_tapRecognizer);

                var innergrid = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}, new ColumnDefinition { Width = GridLength.Auto }, },
                    ColumnSpacing = 0
                };

                // With InputTransparent set, the entry never takes focus or keyboard input, and
                // taps fall through to the border's recognizer. Its text only mirrors
                // ChannelCategoryName, and the placeholder shows while that value is empty or
                // null.
                var categoryEntry = new Entry
                {
                    Placeholder = "Chọn tên kênh",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    InputTransparent = true,
                    VerticalOptions = LayoutOptions.Center,
                    Effects = { new BorderlessEffect() },
                };
                categoryEntry.SetBinding(Entry.TextProperty, "ChannelCategoryName");

                innergrid.Children.Add(categoryEntry, 0, 0);

                // The auto-width second column holds the 15x15 drop-down icon at the right edge,
                // and the entry fills the star column.
                innergrid.Children.Add(new IconView
                {
                    Foreground = (Color)this.FindResource("BlackColor"),
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.End,
                    Source = "ic_sortdown.png",
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 15,
                }, 1, 0);

                border.Content = innergrid;

                root.Children.Add(border, 0, 0);

                // Two equal star columns with 10 units of spacing, so a width of 230 gives each
                // toggle frame 110.
                var tapImage = new Grid
                {
                    ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                    ColumnSpacing = 10
                };

                var tapImageFrame = new Frame
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromRgb(206, 214, 224),
                    CornerRadius = 18,
                    HasShadow = false,
                    HeightRequest = 36,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 36
                };

                var stackImage = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };

                // The recognizer sits on the centered inner stack rather than the frame, so only
                // the stack's own area responds to taps.
                var tapImagetapRecognizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                };
                tapImagetapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CheckImageCommand", source: this.FindReference("root")));
                tapImagetapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                stackImage.GestureRecognizers.Add(tapImagetapRecognizer);

                // The BoxView and the check box share this grid's single cell. The BoxView is
                // added first, so it is drawn beneath the check box.
                var gridCheckImage = new Grid();

                var colorGray = new BoxView
                {
                    BackgroundColor = Color.White,
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 15
                };
                gridCheckImage.Children.Add(colorGray);

                // The check box is input-transparent, so it cannot toggle itself. Taps reach the
                // stack's CheckImageCommand, and the checked state follows only the bound IsImage
                // value. The scale is read once from GetCheckBoxScale when the row is built.
                var imageCheck = new SfCheckBox
                {
                    CheckedColor = (Color)this.FindResource("PrimaryColor"),
                    CornerRadius = 0,
                    FontSize = 18,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    InputTransparent = true,
                    Margin = new Thickness(-11, 0, 0, 0),
                    Scale = GetCheckBoxScale(),
                    Text = "Ảnh",
                    UncheckedColor = Color.FromRgb(130, 130, 130),
                    VerticalOptions = LayoutOptions.Center,
                };
                imageCheck.SetBinding(ToggleButton.IsCheckedProperty, "IsImage");

                gridCheckImage.Children.Add(imageCheck);

                stackImage.Children.Add(gridCheckImage);

                tapImageFrame.Content = stackImage;

                tapImage.Children.Add(tapImageFrame, 0, 0);

                var tapVideoFrame = new Frame
                {
                    Padding = new Thickness(0),
                    BackgroundColor = Color.FromRgb(206, 214, 224),
                    CornerRadius = 18,
                    HasShadow = false,
                    HeightRequest = 36,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 36
                };

                var stackVideo = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };

                var tapVideotapRecognizer = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // Uses the same pattern for the video toggle: CheckVideoCommand on the "root"
                // element's context receives the row item.
                tapVideotapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.CheckVideoCommand", source: this.FindReference("root")));
                tapVideotapRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

                stackVideo.GestureRecognizers.Add(tapVideotapRecognizer);

                var gridVideoImage = new Grid();

                var gridVideoImageColorGray = new BoxView
                {
                    BackgroundColor = Color.White,
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 15
                };

                gridVideoImage.Children.Add(gridVideoImageColorGray);

                var videoCheck = new SfCheckBox
                {
                    CheckedColor = (Color)this.FindResource("PrimaryColor"),
                    CornerRadius = 0,
                    FontSize = 18,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    InputTransparent = true,
                    Margin = new Thickness(-13, 0, 0, 0),
                    Scale = GetCheckBoxScale(),
                    Text = "Video",
                    UncheckedColor = Color.FromRgb(130, 130, 130),
                    VerticalOptions = LayoutOptions.Center,
                };
                // As with the image toggle, the checked state changes only through the bound
                // IsVideo value.
                videoCheck.SetBinding(ToggleButton.IsCheckedProperty, "IsVideo");

                gridVideoImage.Children.Add(videoCheck);

                stackVideo.Children.Add(gridVideoImage);

                tapVideoFrame.Content = stackVideo;

                tapImage.Children.Add(tapVideoFrame, 1, 0);

                root.Children.Add(tapImage, 0, 1);

                stkChanelCategory.Children.Add(root);

                grp.Children.Add(stkChanelCategory, 2, 0);

                // Separator line in row 1, column 0, styled through the "SlimLine" style class.
                grp.Children.Add(new BoxView
                {
                    StyleClass = new List<string>(1) { "SlimLine" },
                }, 0, 1);

                // Children are indexed in insertion order: label stack 0, preview stack 1,
                // category stack 2, separator 3. Spanning index 3 across all three columns
                // stretches the line under the whole row. Adding a child before the separator
                // would shift this index.
                Grid.SetColumnSpan(grp.Children[3], 3);

                return grp;
            }
            #endregion LoadDataTemplate

            /// <summary>
            /// Find a named element in the name scopes of the parent elements.
            /// </summary>
            private object FindReference(string name)
            {
                // Walks parentValues in order, and the first name scope that resolves the name
                // wins. Values that are not BindableObject are skipped, as are those without a
                // name scope, which the null-conditional turns into null.
                foreach (var value in this.parentValues)
                {
                    if (value is BindableObject bindable)
                    {
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }

                // Returns null when no parent scope knows the name, and the binding is then given
                // that null as its source.
                return null;
            }

            /// <summary>
            /// Find a resource in the parent elements, then in the application.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var value in this.parentValues)
                {
                    // The null check skips elements that have no resource dictionary. Precedence
                    // follows the order of parentValues, so the first element holding the key wins
                    // over later ones and over the application.
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                    {
                        return resource;
                    }
                }

                // The fallback reads the application's dictionary through its indexer, so it needs
                // Application.Current to be set.
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// The scale of the check boxes on the current platform.
            /// </summary>
            private static double GetCheckBoxScale()
            {
                // Android scales check boxes to 0.8 and iOS to 0.7. Any other platform falls
                // through to 1, which leaves them unscaled.
                if (Device.RuntimePlatform == Device.Android)
                {
                    return 0.8;
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    return 0.7;
                }

                return 1d;
            }
            #endregion
        }
    }
}
