// Stand-in for Rg.Plugins.Popup (PopupPage; not served by any registry here): a ContentPage shown
// over the app through PopupNavigation, holding the popup's settings and raising BackgroundClicked
// when its background is tapped.
using System;
using System.Linq;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Pages")]
[assembly: XmlnsDefinition("http://rotorgames.com", "Rg.Plugins.Popup.Animations")]

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(MoveAnimation), typeof(PopupPage));

        public static readonly BindableProperty BackgroundInputTransparentProperty =
            BindableProperty.Create(nameof(BackgroundInputTransparent), typeof(bool), typeof(PopupPage), false);

        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty HasSystemPaddingProperty =
            BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

        public static readonly BindableProperty SystemPaddingSidesProperty =
            BindableProperty.Create(nameof(SystemPaddingSides), typeof(PaddingSide), typeof(PopupPage), PaddingSide.Bottom);

        public event EventHandler BackgroundClicked;

        public MoveAnimation Animation
        {
            get { return (MoveAnimation)GetValue(AnimationProperty); }
            set { SetValue(AnimationProperty, value); }
        }

        public bool BackgroundInputTransparent
        {
            get { return (bool)GetValue(BackgroundInputTransparentProperty); }
            set { SetValue(BackgroundInputTransparentProperty, value); }
        }

        public bool CloseWhenBackgroundIsClicked
        {
            get { return (bool)GetValue(CloseWhenBackgroundIsClickedProperty); }
            set { SetValue(CloseWhenBackgroundIsClickedProperty, value); }
        }

        public bool HasSystemPadding
        {
            get { return (bool)GetValue(HasSystemPaddingProperty); }
            set { SetValue(HasSystemPaddingProperty, value); }
        }

        public PaddingSide SystemPaddingSides
        {
            get { return (PaddingSide)GetValue(SystemPaddingSidesProperty); }
            set { SetValue(SystemPaddingSidesProperty, value); }
        }

        /// <summary>
        /// What the platform does on a tap outside the popup's content: raises BackgroundClicked
        /// and, when CloseWhenBackgroundIsClicked is set and this popup is the top one, pops it.
        /// </summary>
        public void SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (CloseWhenBackgroundIsClicked && PopupNavigation.Instance.PopupStack.LastOrDefault() == this)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
    }
}
