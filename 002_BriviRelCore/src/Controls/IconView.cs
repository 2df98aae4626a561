/*
 * Shows an icon-font glyph in a centred label that fills the view. Setting Source updates the
 * label's text, turning one known image file name into a glyph. Setting Foreground, or its alias
 * IconColor, updates the label's text colour. Both go through bindable-property callbacks that
 * write to the private label.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Controls
{
    public partial class IconView : ContentView
    {
        /// <summary>
        /// The view's only content; both property callbacks write straight to it.
        /// </summary>
        private readonly Label _label;

        /// <summary>The glyph's colour: another name for Foreground.</summary>
        public Color IconColor
        {
            get => Foreground;
            set => Foreground = value;
        }

        public IconView()
        {
            _label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };


            // Font reference in file#family form, so the label renders Source text as icon-font
            // glyphs.
            _label.FontFamily = "icomoon.ttf#icomoon";
            Content = _label;
            IconColor = Color.FromHex("#FFFFFF");
        }

        #region Text Color, Icon name

        public static readonly BindableProperty SourceProperty =
             BindableProperty.Create(nameof(Source), typeof(string), typeof(IconView), defaultValue: "", propertyChanged: (bindable, oldValue, newValue) =>
             {
                 if (oldValue != newValue)
                 {
                     if (bindable is IconView iconView)
                     {
                         switch (newValue as string)
                         {
                             // Translates the image file name into its icon-font glyph, so a
                             // Source set as "ic_edit_white.png" shows that glyph, not the name.
                             case "ic_edit_white.png": iconView._label.Text = "\ue9c6"; break;
                             // Any other value, including the empty default, is shown as the label
                             // text unchanged.
                             default: iconView._label.Text = (string)newValue; break;
                         }
                     }
                 }
             });

        /// <summary>
        /// Define icon name for Icon view
        /// </summary>
        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Hides the inherited Foreground so that setting this property recolours the label's
        /// glyph.
        /// </summary>
        public new static readonly BindableProperty ForegroundProperty =
             BindableProperty.Create(nameof(Foreground), typeof(Color), typeof(IconView), defaultValue: Color.White
                ,propertyChanged: (bindable, oldValue, newValue) =>
                 {
                     if (oldValue != newValue)
                     {
                         if (bindable is IconView iconView)
                         {
                             iconView._label.TextColor = (Color)newValue;
                         }}
                 });

        /// <summary>
        /// Define color name for Icon view
        /// </summary>
        public new Color Foreground
        {
            get => (Color)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }
        #endregion
    }
}
