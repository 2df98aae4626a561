/*
 * Two behaviors strip leading spaces from an Entry or an Editor as the user types: attaching hooks
 * the control's TextChanged event, detaching unhooks it, and the handler writes the trimmed text
 * back.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Behaviors
{
    /// <summary>An entry whose text may not start with a space: leading spaces are dropped as typed.</summary>
    public class EntryPreventSpaceBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Writing Text back raises TextChanged again, but the trimmed text no longer starts
            // with a space, so that second pass changes nothing; for example, "  ab" becomes "ab".
            if (sender is InputView input && e.NewTextValue != null && e.NewTextValue.StartsWith(" "))
            {
                input.Text = e.NewTextValue.TrimStart();
            }
        }
    }

    /// <summary>The same for an editor.</summary>
    public class EntryPreventSpaceBehaviorEditor : Behavior<Editor>
    {
        protected override void OnAttachedTo(Editor bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Editor bindable)
        {
            // Unhooking here stops a detached editor from still calling this handler.
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is Editor editor && e.NewTextValue != null && e.NewTextValue.StartsWith(" "))
            {
                editor.Text = e.NewTextValue.TrimStart();
            }
        }
    }
}
