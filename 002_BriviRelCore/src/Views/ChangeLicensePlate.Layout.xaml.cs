/*
 * Builds the license-plate change page in code. It has a request form whose entry is bound to
 * LicensePlateNew and whose button runs PushNotificationSupportPageCommand, plus a confirmation
 * panel shown while INotificationView is true. Both sit in one root grid, and the panel is added
 * last, so it covers the form when visible. Label styles come from CreateLabelStyle and all texts
 * from Translate.
 */
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using Prism.Mvvm;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ChangeLicensePlate : ContentPage
    {
        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            var accentBlue = new Color(0.01568627543747425d, 0.45490196347236633d, 0.8470588326454163d, 1d);

            var resources = new ResourceDictionary();
            resources.Add("LabelNaviga", CreateLabelStyle(18d, FontAttributes.Bold, "Lobster-Regular"));
            resources.Add("ColorBoder", new Color(0.8549019694328308d, 0.8549019694328308d, 0.8549019694328308d, 1d));
            resources.Add("Text16B", CreateLabelStyle(16d, FontAttributes.Bold, "myFontFamilyBold"));
            resources.Add("Text16", CreateLabelStyle(16d, null, null));
            resources.Add("Text14B", CreateLabelStyle(14d, FontAttributes.Bold, "myFontFamilyBold"));
            resources.Add("Text14", CreateLabelStyle(14d, null, null));
            resources.Add("Text18B", CreateLabelStyle(18d, FontAttributes.Bold, "myFontFamilyBold"));
            resources.Add("Text20B", CreateLabelStyle(20d, FontAttributes.Bold, "myFontFamilyBold"));
            Resources = resources;

            this.SetBinding(Page.TitleProperty, "Title");
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
            NavigationPage.SetBackButtonTitle(this, "");

            // Request form
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = Translate("SupportClient_Label_ContentChangePlateNumber1"),
                VerticalTextAlignment = TextAlignment.Start
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Text16B");
            label.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

            var label1 = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                Text = Translate("SupportClient_Label_ContentChangePlateNumber2"),
                VerticalTextAlignment = TextAlignment.Start
            };
            label1.SetDynamicResource(VisualElement.StyleProperty, "Text16B");
            label1.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

            var stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 0d
            };
            stackLayout.Children.Add(label);
            stackLayout.Children.Add(label1);

            var label2 = new Label
            {
                FontAttributes = FontAttributes.Italic,
                FontFamily = "myFontFamilyItalic",
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = Translate("SupportClient_Label_ContentChangePlateNumber3"),
                TextColor = new Color(0.9019607901573181d, 0.23529411852359772d, 0.16862745583057404d, 1d)
            };

            var span = new Span { Text = Translate("SupportClient_Label_OldPlate") };
            var span1 = new Span();
            span1.SetBinding(Span.TextProperty, "LicensePlateNow");
            var formattedString = new FormattedString();
            formattedString.Spans.Add(span);
            formattedString.Spans.Add(span1);
            var label3 = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                FormattedText = formattedString
            };
            label3.SetDynamicResource(VisualElement.StyleProperty, "Text14B");

            var label4 = new Label
            {
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.Start,
                Text = Translate("SupportClient_Label_NewPlate")
            };
            label4.SetDynamicResource(Label.TextColorProperty, "ColorText");

            LicensePlateEntry = new Entry
            {
                FontSize = 14d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = Translate("SupportClient_Label_EnterNewPlate"),
                VerticalOptions = LayoutOptions.Center
            };
            LicensePlateEntry.StyleId = "LicensePlateEntry";
            LicensePlateEntry.SetBinding(Entry.TextProperty, "LicensePlateNew");
            LicensePlateEntry.SetDynamicResource(Entry.TextColorProperty, "ColorText");
            LicensePlateEntry.Effects.Add(new BorderlessEffect());

            var frame = new Frame
            {
                Padding = new Thickness(5d, 0d),
                HasShadow = false,
                HeightRequest = 40d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                Content = LicensePlateEntry
            };
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            frame.SetDynamicResource(Frame.BorderColorProperty, "ColorBoder");

            var stackLayout1 = new StackLayout { Spacing = 15d };
            stackLayout1.Children.Add(label4);
            stackLayout1.Children.Add(frame);

            var stackLayout2 = new StackLayout
            {
                Padding = new Thickness(20d, 0d, 20d, 0d),
                HorizontalOptions = LayoutOptions.Start,
                Spacing = 20d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            stackLayout2.Children.Add(stackLayout);
            stackLayout2.Children.Add(label2);
            stackLayout2.Children.Add(label3);
            stackLayout2.Children.Add(stackLayout1);

            var scrollView = new ScrollView { Content = stackLayout2 };
            Grid.SetRow(scrollView, 0);

            var boxView = new BoxView
            {
                StyleClass = new List<string> { "SlimLine" },
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var sfButton = new SfButton
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("SupportClient_Label_TextChangePlates"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 200d
            };
            sfButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
            sfButton.SetBinding(SfButton.CommandProperty, "PushNotificationSupportPageCommand");
            sfButton.SetValue(Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, new Thickness(20d));

            var stackLayout3 = new StackLayout
            {
                HeightRequest = 60d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(stackLayout3, 1);
            stackLayout3.Children.Add(boxView);
            stackLayout3.Children.Add(sfButton);

            var grid = new Grid
            {
                Padding = new Thickness(0d, 20d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.8d, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.2d, GridUnitType.Star) });
            grid.Children.Add(scrollView);
            grid.Children.Add(stackLayout3);

            // Confirmation panel
            var iconView = new IconView
            {
                Margin = new Thickness(6d),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            iconView.SetDynamicResource(IconView.ForegroundProperty, "PrimaryColor");
            iconView.SetValue(IconView.SourceProperty, "logo_Login.png");

            var pancakeView = new PancakeView
            {
                Margin = new Thickness(5d),
                CornerRadius = new CornerRadius(50d),
                HeightRequest = 100d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 100d,
                Content = iconView
            };
            Grid.SetColumn(pancakeView, 2);
            var border = new Border();
            border.SetValue(Border.ThicknessProperty, 3);
            border.SetValue(Border.ColorProperty, new Color(0d, 0.6784313917160034d, 0.8980392217636108d, 1d));
            pancakeView.Border = border;

            var iconView1 = new IconView
            {
                HeightRequest = 20d,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20d
            };
            iconView1.SetValue(IconView.ForegroundProperty, accentBlue);
            iconView1.SetValue(IconView.SourceProperty, "ic_checked.png");

            var label5 = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = "myFontFamilyBold",
                FontSize = 16d,
                HorizontalOptions = LayoutOptions.Center,
                Text = Translate("SupportClient_Label_CustomerCare")
            };
            label5.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

            var stackLayout4 = new StackLayout { Orientation = StackOrientation.Horizontal };
            stackLayout4.Children.Add(iconView1);
            stackLayout4.Children.Add(label5);

            var stackLayout5 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(stackLayout5, 0);
            stackLayout5.Children.Add(pancakeView);
            stackLayout5.Children.Add(stackLayout4);

            var label6 = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = Translate("SupportClient_Label_ContentNotify1"),
                TextColor = accentBlue
            };
            label6.SetDynamicResource(VisualElement.StyleProperty, "Text16B");

            var span2 = new Span { Text = Translate("SupportClient_Label_ContentNotify2") };
            var span3 = new Span
            {
                CharacterSpacing = 1d,
                Text = Translate("SupportClient_Label_ContentNotify3"),
                TextColor = accentBlue
            };
            span3.SetDynamicResource(Span.StyleProperty, "Text14B");
            var span4 = new Span { Text = Translate("SupportClient_Label_ContentNotify4") };
            var formattedString1 = new FormattedString();
            formattedString1.Spans.Add(span2);
            formattedString1.Spans.Add(span3);
            formattedString1.Spans.Add(span4);

            var label7 = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FormattedText = formattedString1
            };
            label7.SetDynamicResource(VisualElement.StyleProperty, "Text14");

            var stackLayout6 = new StackLayout
            {
                Padding = new Thickness(20d, 0d, 20d, 0d),
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 30d
            };
            Grid.SetRow(stackLayout6, 0);
            stackLayout6.Children.Add(stackLayout5);
            stackLayout6.Children.Add(label6);
            stackLayout6.Children.Add(label7);

            var boxView1 = new BoxView
            {
                StyleClass = new List<string> { "SlimLine" },
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var sfButton1 = new SfButton
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("SupportClient_Button_Close"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 200d
            };
            sfButton1.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
            sfButton1.SetBinding(SfButton.CommandProperty, "BackPageCommand");
            sfButton1.SetValue(Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, new Thickness(20d));

            var stackLayout7 = new StackLayout
            {
                HeightRequest = 60d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0d,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(stackLayout7, 1);
            stackLayout7.Children.Add(boxView1);
            stackLayout7.Children.Add(sfButton1);

            var grid1 = new Grid
            {
                Padding = new Thickness(0d, 20d, 0d, 0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid1.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid1.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid1.Children.Add(stackLayout6);
            grid1.Children.Add(stackLayout7);

            var contentView = new ContentView { Content = grid1 };
            contentView.SetBinding(VisualElement.IsVisibleProperty, "INotificationView");

            var rootGrid = new Grid();
            rootGrid.Children.Add(grid);
            rootGrid.Children.Add(contentView);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("LicensePlateEntry", LicensePlateEntry);

            Content = rootGrid;
        }

        private static Style CreateLabelStyle(double fontSize, FontAttributes? fontAttributes, string fontFamily)
        {
            var style = new Style(typeof(Label));
            // A null fontAttributes or fontFamily adds no setter, so those properties keep their
            // defaults; Text16 and Text14 set only the size.
            if (fontAttributes.HasValue)
                style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = fontAttributes.Value });
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            if (fontFamily != null)
                style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = fontFamily });
            return style;
        }

        private static string Translate(string key)
        {
            var extension = new TranslateResourceExtension { Text = key };
            // ProvideValue is called with a null service provider, and its result is cast to
            // string for use as Text and Placeholder.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
