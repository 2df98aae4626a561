/*
 * Builds, in code rather than XAML, the view for one question on the support detail page. The view
 * is a tappable tinted row with a radio button and the question text, then the question's options
 * drawn from OptionsDes, then a free-text answer box. Most bindings resolve against the question
 * item itself. The tap command is the exception: it goes through the page's own BindingContext.
 * Colors and the converter come from GetStaticResource, which checks the page's resources before
 * the application's.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
    public partial class SupportDetailPage : ContentPage
    {
        /// <summary>
        /// Page-level entries win over application-level ones with the same key. If neither
        /// dictionary has the key, the application ResourceDictionary indexer throws
        /// KeyNotFoundException rather than returning null.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private View CreateQuestionItemView()
        {
            var selectQuestionTap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            // The command lives on the page's view model, not on the question, so the binding
            // source is the page and the path walks through its BindingContext. The parameter
            // binding on the next line uses the inherited context, passing the tapped question
            // item itself.
            selectQuestionTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectQuestionCommand", source: this));
            selectQuestionTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            // InputTransparent lets taps fall through to the row's gesture recognizer. The radio
            // button only mirrors IsSelected and never handles input itself.
            var selectedRadioButton = new SfRadioButton
            {
                CheckedColor = (Color)GetStaticResource("PrimaryColor"),
                InputTransparent = true,
                Scale = 0.8
            };
            selectedRadioButton.SetBinding(SfRadioButton.IsCheckedProperty, new Binding("IsSelected"));

            var questionSpan = new Span();
            // The span has no source of its own, so it takes the question item as context through
            // the label's FormattedString.
            questionSpan.SetBinding(Span.TextProperty, new Binding("Questions"));

            var questionLabel = new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = new FormattedString
                {
                    Spans = { questionSpan }
                }
            };

            var questionTextLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children = { questionLabel }
            };

            var questionRow = new StackLayout
            {
                BackgroundColor = Color.FromRgb(251, 238, 172),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center
            };
            questionRow.GestureRecognizers.Add(selectQuestionTap);
            questionRow.Children.Add(selectedRadioButton);
            questionRow.Children.Add(questionTextLayout);

            // Only iOS gets 3 units of horizontal padding; every other platform gets none.
            var optionsLayout = new StackLayout
            {
                Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(3, 0) : new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            optionsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("OptionsDes"));
            // Each element of OptionsDes gets its own view from CreateOptionItemView, with that
            // element as its binding context.
            BindableLayout.SetItemTemplate(optionsLayout, new DataTemplate(CreateOptionItemView));

            var answerEditor = new Editor
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                MaxLength = 1000,
                Placeholder = "Chia sẻ nguyên nhân với chúng tôi"
            };
            // Whether the answer can be edited follows the item's IsEnabled, independent of the
            // answer box's visibility.
            answerEditor.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsEnabled"));
            answerEditor.SetBinding(Editor.TextProperty, new Binding("Answer"));
            answerEditor.Effects.Add(new BorderlessEffect());

            var answerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            answerGrid.Children.Add(answerEditor);

            // The fixed 150 height sets the size of the answer box. IsClippedToBounds keeps the
            // editor inside the rounded 10-radius border.
            var answerFrame = new Frame
            {
                Padding = new Thickness(5, 0, 0, 0),
                BorderColor = (Color)GetStaticResource("GrayColor2"),
                CornerRadius = 10,
                HasShadow = false,
                HeightRequest = 150,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 36,
                Content = answerGrid
            };

            var answerLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Visibility is computed from OptionsDes through the IsEmptyDataConverter resource.
            // The cast throws if that resource is not an IValueConverter.
            answerLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("OptionsDes", converter: (IValueConverter)GetStaticResource("IsEmptyDataConverter")));
            answerLayout.Children.Add(answerFrame);

            // Children stack vertically in this order: question row, options, answer box.
            var itemLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5
            };
            itemLayout.Children.Add(questionRow);
            itemLayout.Children.Add(optionsLayout);
            itemLayout.Children.Add(answerLayout);

            // Every call builds a fresh tree, so no controls are shared between question items.
            return itemLayout;
        }
    }
}
