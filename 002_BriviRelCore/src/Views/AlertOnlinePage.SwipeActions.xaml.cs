/*
 * Builds the swipe-action content for an alert row: a two-column grid holding a "processed" frame
 * and a "read" frame of equal width. Each frame's tap runs a command taken from the page's view
 * model, with the row's own binding context (the alert) as its parameter. Colours and the boolean
 * inverter come from the page's resources, or from the application's when the page lacks them.
 * Label text is localized through the translate markup extension.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class AlertOnlinePage : ContentPage
    {
        private Grid LoadAlertActionTemplate()
        {
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 0
            };

            var handleFrame = CreateActionFrame(0, Color.FromHex("#2D6CCA"), "BindingContext.HandleAlertCommand", "ic_handing.png", "Common_Label_Processed");
            grid.Children.Add(handleFrame);

            var readFrame = CreateActionFrame(1, Color.FromHex("#57606F"), "BindingContext.ReadAlertCommand", "ic_read.png", "Common_Label_Readed");
            // The binding has no source, so IsRead is read from the row item. The inverter hides
            // this action once the alert is already read, leaving the first column empty.
            readFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRead", converter: GetResource<IValueConverter>("InvertBooleanConverter")));
            grid.Children.Add(readFrame);

            return grid;
        }

        private Frame CreateActionFrame(int column, Color backgroundColor, string commandPath, string iconSource, string textKey)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = backgroundColor,
                HasShadow = false
            };
            Grid.SetColumn(frame, column);

            var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The source is the page, so the path walks into the page's view model; the row item
            // has no such command.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
            // The "." path passes the whole inherited binding context (the alert item) to the
            // command.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            frame.GestureRecognizers.Add(tap);

            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var icon = new IconView
            {
                Foreground = GetResource<Color>("WhiteColor"),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20
            };
            Grid.SetColumn(icon, 1);
            icon.SetValue(IconView.SourceProperty, iconSource);
            stack.Children.Add(icon);

            var label = new Label
            {
                Text = Translate(textKey),
                TextColor = GetResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            stack.Children.Add(label);

            frame.Content = stack;
            return frame;
        }

        private T GetResource<T>(string key)
        {
            // Page-level resources take precedence over application-level ones with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (T)value;
            }
            // The value is cast directly to T, so a stored value of another type makes the cast
            // throw.
            return (T)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // ProvideValue is called with no service provider, and its result is cast straight to
            // string.
            return (string)((IMarkupExtension)new TranslateResourceExtension { Text = key }).ProvideValue(null);
        }
	}
}
