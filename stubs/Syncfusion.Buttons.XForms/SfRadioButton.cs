// Stand-in for Syncfusion.Buttons.XForms (not served by any registry here): SfRadioButton and
// SfRadioGroup. A click only checks a radio button; the group (a StackLayout) unchecks the other
// radio buttons among its children and raises CheckedChanged with the one that became checked.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfRadioButton : ToggleButton
    {
        protected override void OnClickedToggle()
        {
            IsChecked = true;
        }
    }

    public class SfRadioGroup : StackLayout
    {
        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is SfRadioButton button)
            {
                button.StateChanged += OnButtonStateChanged;
                if (button.IsChecked == true)
                {
                    UncheckOthers(button);
                }
            }
        }

        protected override void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            base.OnChildRemoved(child, oldLogicalIndex);
            if (child is SfRadioButton button)
            {
                button.StateChanged -= OnButtonStateChanged;
            }
        }

        private void OnButtonStateChanged(object sender, StateChangedEventArgs e)
        {
            if (e.IsChecked != true)
            {
                return;
            }
            var button = (SfRadioButton)sender;
            UncheckOthers(button);
            CheckedChanged?.Invoke(this, new CheckedChangedEventArgs(button));
        }

        private void UncheckOthers(SfRadioButton current)
        {
            foreach (var child in Children)
            {
                if (child is SfRadioButton other && other != current && other.IsChecked == true)
                {
                    other.IsChecked = false;
                }
            }
        }
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(SfRadioButton currentItem)
        {
            CurrentItem = currentItem;
        }

        public SfRadioButton CurrentItem { get; }
    }
}
