/*
 * Builds in code a scrollable view for one support question: a numbered badge beside the question
 * text, a list of answer options, and a guide panel. Nothing is assigned from data directly. Every
 * value comes from bindings by property name (OrderNo, Questions, Options, Guides, IsShowGuides),
 * resolved against whatever BindingContext the returned ScrollView inherits. The options list
 * builds one view per item through CreateOptionItem. The guide HTML is shown by a Label on iOS and
 * by a WebView on Android, chosen once from the runtime platform.
 */
using System;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class SupportErrorsSignalPage : ContentPage
    {
        /// <summary>
        /// Each call returns a fresh tree with its own bindings, so two calls never share controls.
        /// </summary>
        private ScrollView LoadSupportTemplate()
        {
            var orderLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Lobster-Regular",
                FontSize = 18d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The badge shows the OrderNo value of the binding context.
            orderLabel.SetBinding(Label.TextProperty, "OrderNo", BindingMode.TwoWay);
            orderLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");

            // With a 40 by 40 size and a corner radius of 20, which is half the side, the frame
            // draws as a circle. Zero padding keeps the label centred inside it.
            var orderFrame = new Frame
            {
                Padding = new Thickness(0d),
                BackgroundColor = Color.FromHex("#0474D8"),
                CornerRadius = 20f,
                HasShadow = false,
                HeightRequest = 40d,
                WidthRequest = 40d,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = orderLabel
            };
            // The fixed 50-wide first column of questionGrid leaves 10 units of room beside the
            // 40-wide badge.
            Grid.SetColumn(orderFrame, 0);

            // The question text goes through a Span inside a FormattedString, so its Questions
            // binding resolves once the label joins a tree that has a context.
            var questionSpan = new Span();
            questionSpan.SetBinding(Span.TextProperty, "Questions");
            var questionText = new FormattedString();
            questionText.Spans.Add(questionSpan);

            var questionLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Lobster-Regular",
                FontSize = 16d,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = questionText
            };
            Grid.SetColumn(questionLabel, 1);

            // The first column has a fixed width for the badge, and the star column takes the
            // remaining width, so long questions wrap instead of pushing the badge aside.
            var questionGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(50d) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            questionGrid.Children.Add(orderFrame);
            questionGrid.Children.Add(questionLabel);

            var optionsLayout = new StackLayout();
            optionsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Options", BindingMode.TwoWay);
            // The DataTemplate calls CreateOptionItem once per item in Options, and that item
            // becomes the BindingContext of the view it returns.
            BindableLayout.SetItemTemplate(optionsLayout, new DataTemplate(CreateOptionItem));

            var guideIcon = new IconView
            {
                HeightRequest = 25d,
                WidthRequest = 25d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(guideIcon, 0);
            guideIcon.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            guideIcon.SetValue(IconView.SourceProperty, "ic_fixsupport_.png");

            var guideTitleSpan = new Span
            {
                Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "SupportClient_Label_PerformSendSupport" }).ProvideValue(null)
            };
            var guideTitleText = new FormattedString();
            guideTitleText.Spans.Add(guideTitleSpan);

            var guideTitleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "Lobster-Regular",
                FontSize = 16d,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = guideTitleText
            };
            Grid.SetColumn(guideTitleLabel, 1);
            guideTitleLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

            var guideTitleGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(50d) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            guideTitleGrid.Children.Add(guideIcon);
            guideTitleGrid.Children.Add(guideTitleLabel);

            // The HTML guide renders as a Label only on iOS. Since the WebView below shows only on
            // Android, any other platform displays neither.
            var guideLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextType = TextType.Html,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = Device.RuntimePlatform == Device.iOS
            };
            guideLabel.SetBinding(Label.TextProperty, "Guides");

            var guideSource = new HtmlWebViewSource();
            // Both the Label and the WebView bind to the same Guides property, so the two
            // platforms get identical HTML.
            guideSource.SetBinding(HtmlWebViewSource.HtmlProperty, "Guides");

            var guideWebView = new WebView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = Device.RuntimePlatform == Device.Android,
                Source = guideSource
            };

            var guideLayout = new StackLayout { Spacing = 15d };
            guideLayout.Children.Add(guideTitleGrid);
            guideLayout.Children.Add(guideLabel);
            guideLayout.Children.Add(guideWebView);

            var guidePanel = new Xamarin.Forms.PancakeView.PancakeView
            {
                Padding = new Thickness(15d),
                BackgroundColor = Color.FromHex("#DCFDFF"),
                CornerRadius = new CornerRadius(10d),
                Content = guideLayout
            };
            // The whole guide panel, including its title, is hidden or shown by IsShowGuides.
            guidePanel.SetBinding(VisualElement.IsVisibleProperty, "IsShowGuides", BindingMode.TwoWay);

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(0d, 5d, 0d, 0d),
                Spacing = 15d
            };
            contentLayout.Children.Add(questionGrid);
            contentLayout.Children.Add(optionsLayout);
            contentLayout.Children.Add(guidePanel);

            // Both scroll bars are hidden, but the content can still be scrolled vertically when
            // it is taller than the screen.
            return new ScrollView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = contentLayout
            };
        }
    }
}
