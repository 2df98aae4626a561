/*
 * Builds in code the control template for a media player's playback bar. The bar is a row with a
 * play/pause button on the left and a full-screen toggle icon on the right. Its visibility follows
 * the templated control's MediaPlayer through a converter that FindConverter looks up by key. The
 * panel and button styles come from template bindings, while taps on the icon go to a command on
 * the page's own BindingContext.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BriviRel.Core.Views
{
    public partial class DeviceTab : ContentPage, INavigationAware
    {
        private ControlTemplate CreatePlaybackControlsTemplate()
        {
            // The factory runs each time the template is applied, so every templated control gets
            // its own fresh element tree and name scope.
            return new ControlTemplate(() =>
            {
                var templateRoot = new StackLayout { Spacing = 0 };
                // Binds the whole bar's visibility to the templated control's MediaPlayer
                // property, passed through the converter found under this key.
                templateRoot.SetBinding(VisualElement.IsVisibleProperty, new TemplateBinding("MediaPlayer", converter: FindConverter("ObjectToBoolConverter")));

                var controlsPanel = new StackLayout { Spacing = 0, StyleId = "ControlsPanel" };
                controlsPanel.SetBinding(VisualElement.StyleProperty, new TemplateBinding("ControlsPanelStyle"));

                var controlsRow = new StackLayout { Orientation = StackOrientation.Horizontal };

                var leftPanel = new StackLayout
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0
                };

                var playPauseButton = new Button
                {
                    FontSize = 20,
                    HeightRequest = 30,
                    WidthRequest = 30,
                    StyleId = "PlayPauseButton"
                };
                playPauseButton.SetBinding(VisualElement.StyleProperty, new TemplateBinding("PlayPauseButtonStyle"));
                leftPanel.Children.Add(playPauseButton);
                controlsRow.Children.Add(leftPanel);

                var rightPanel = new StackLayout
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 13,
                    VerticalOptions = LayoutOptions.Center
                };

                var fullScreenIcon = new IconView
                {
                    HeightRequest = 25,
                    WidthRequest = 25
                };
                fullScreenIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
                fullScreenIcon.SetValue(IconView.SourceProperty, "ic_fullscreen.png");

                // IsFullScreenOff is read from the icon's inherited binding context and compared
                // with the string "false". On a match the source switches to the normal-screen
                // image; otherwise the full-screen image set above stays.
                var fullScreenTrigger = new DataTrigger(typeof(IconView))
                {
                    Binding = new Binding("IsFullScreenOff"),
                    Value = "false"
                };
                fullScreenTrigger.Setters.Add(new Setter { Property = IconView.SourceProperty, Value = "ic_normalscreen" });
                fullScreenIcon.Triggers.Add(fullScreenTrigger);

                var fullScreenTap = new TapGestureRecognizer();
                // Using the page as the source takes the command from the page's BindingContext
                // rather than from the templated control's context.
                fullScreenTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.FullScreenTappedCommand", source: this));
                fullScreenIcon.GestureRecognizers.Add(fullScreenTap);

                rightPanel.Children.Add(fullScreenIcon);
                controlsRow.Children.Add(rightPanel);
                controlsPanel.Children.Add(controlsRow);
                templateRoot.Children.Add(controlsPanel);

                // Registering these names on the root's scope lets code look up ControlsPanel and
                // PlayPauseButton by name inside the generated tree.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(templateRoot, nameScope);
                nameScope.RegisterName("ControlsPanel", controlsPanel);
                nameScope.RegisterName("PlayPauseButton", playPauseButton);

                return templateRoot;
            });
        }

        /// <summary>
        /// Page resources are searched first, so a page-level entry overrides an application-wide
        /// one with the same key. The result is null when neither dictionary has the key or the
        /// found value is not an IValueConverter.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as IValueConverter;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            return null;
        }
    }
}
