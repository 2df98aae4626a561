/*
 * Defines a content view whose layout comes from its compiled XAML, loaded in the constructor. A
 * static helper builds a tab header in code: an icon stacked above a word-wrapping title, both
 * bound to the header's binding context.
 */
using BriviRel.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleDetailTab : ContentView
    {
        public VehicleDetailTab()
        {
            InitializeComponent();
        }

        private static View CreateTabHeaderTemplate()
        {
            var icon = new IconView
            {
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            };
            // A dynamic resource keeps tracking "PrimaryColor", so replacing that resource later
            // recolors the icon.
            icon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            // Resolved against whatever binding context the header receives, which must expose
            // Icon and Title.
            icon.SetBinding(IconView.SourceProperty, "Icon");

            var title = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = Color.Black
            };
            title.SetBinding(Label.TextProperty, "Title");

            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Adding the icon first puts it above the title, since the stack's default orientation
            // is vertical.
            layout.Children.Add(icon);
            layout.Children.Add(title);

            return layout;
        }
    }
}
