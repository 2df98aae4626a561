/*
 * Shows a centred label as the view's content; the Title property's change callback copies each
 * new value into that label, so setting Title in code or through a binding updates the text shown.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Controls
{
    /// <summary>What a list shows when it has nothing: its title, centred.</summary>
    public class EmptyData : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(EmptyData), null,
            propertyChanged: (bindable, oldValue, newValue) => ((EmptyData)bindable).title.Text = (string)newValue);

        private readonly Label title = new Label { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

        public EmptyData()
        {
            Content = title;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
    }
}
