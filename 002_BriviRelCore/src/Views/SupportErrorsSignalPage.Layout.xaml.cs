namespace BriviRel.Core.Views {
    using Xamarin.Forms;
    using System;
    using System.Collections.Generic;
    
    
    public partial class SupportErrorsSignalPage : global::Xamarin.Forms.ContentPage {
        
        private void InitializeComponent() {
            global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            void RegisterElementName(string name, global::Xamarin.Forms.Element element) {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null) {
                    element.StyleId = name;
                }
            }
            
            var headerName = new global::Xamarin.Forms.Label();
            var headerPancake = new global::Xamarin.Forms.PancakeView.PancakeView();
            var supportErrorSpan = new global::Xamarin.Forms.Span();
            var supportErrorText = new global::Xamarin.Forms.FormattedString();
            var supportErrorLabel = new global::Xamarin.Forms.Label();
            var supportErrorPancake = new global::Xamarin.Forms.PancakeView.PancakeView();
            var headerLine = new global::Xamarin.Forms.BoxView();
            var headerLayout = new global::Xamarin.Forms.StackLayout();
            var indicator = new global::Xamarin.Forms.IndicatorView();
            var carousel = new global::Xamarin.Forms.CarouselView();
            var carouselLayout = new global::Xamarin.Forms.StackLayout();
            var noItemImage = new global::FFImageLoading.Svg.Forms.SvgCachedImage();
            var noDataLabel = new global::Xamarin.Forms.Label();
            var emptyLayout = new global::Xamarin.Forms.StackLayout();
            var contentGrid = new global::Xamarin.Forms.Grid();
            var footerLine = new global::Xamarin.Forms.BoxView();
            var closeButton = new global::Syncfusion.XForms.Buttons.SfButton();
            var footerLayout = new global::Xamarin.Forms.StackLayout();
            var mainGrid = new global::Xamarin.Forms.Grid();
            
            RegisterElementName("root", this);
            RegisterElementName("errorsName", headerName);
            RegisterElementName("textSupportError", supportErrorSpan);
            RegisterElementName("indicatorView", indicator);
            RegisterElementName("carouselView", carousel);
            RegisterElementName("SfButtonClose", closeButton);
            root = this;
            errorsName = headerName;
            textSupportError = supportErrorSpan;
            indicatorView = indicator;
            carouselView = carousel;
            SfButtonClose = closeButton;
            
            var resources = new global::Xamarin.Forms.ResourceDictionary();
            this.Resources = resources;
            resources.Add("colorPancake1", global::Xamarin.Forms.Color.FromRgb(4, 116, 216));
            resources.Add("colorPancakeItem", global::Xamarin.Forms.Color.FromRgb(164, 219, 219));
            
            var labelItemStyle = new global::Xamarin.Forms.Style(typeof(global::Xamarin.Forms.Label));
            labelItemStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.FontAttributesProperty, Value = global::Xamarin.Forms.FontAttributes.Bold });
            labelItemStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.FontSizeProperty, Value = 18d });
            labelItemStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.FontFamilyProperty, Value = "Lobster-Regular" });
            resources.Add("LabelItem", labelItemStyle);
            
            var labelHeaderStyle = new global::Xamarin.Forms.Style(typeof(global::Xamarin.Forms.Label));
            labelHeaderStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.FontAttributesProperty, Value = global::Xamarin.Forms.FontAttributes.Bold });
            labelHeaderStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.FontSizeProperty, Value = 18d });
            labelHeaderStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.FontFamilyProperty, Value = "Lobster-Regular" });
            resources.Add("LabelHeader", labelHeaderStyle);
            
            var normalState = new global::Xamarin.Forms.VisualState { Name = "Normal" };
            normalState.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.TextColorProperty, Value = global::Xamarin.Forms.Color.LightGray });
            var selectedState = new global::Xamarin.Forms.VisualState { Name = "Selected" };
            selectedState.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.Label.TextColorProperty, Value = global::Xamarin.Forms.Application.Current.Resources["PrimaryColor"] });
            var commonStates = new global::Xamarin.Forms.VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(selectedState);
            var stateGroups = new global::Xamarin.Forms.VisualStateGroupList();
            stateGroups.Add(commonStates);
            var indicatorLabelStyle = new global::Xamarin.Forms.Style(typeof(global::Xamarin.Forms.Label));
            indicatorLabelStyle.Setters.Add(new global::Xamarin.Forms.Setter { Property = global::Xamarin.Forms.VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
            resources.Add("IndicatorLabelStyle", indicatorLabelStyle);
            
            this.SetBinding(global::Xamarin.Forms.Page.TitleProperty, "Title");
            this.SetValue(global::Prism.Mvvm.ViewModelLocator.AutowireViewModelProperty, true);
            this.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "WhiteColor");
            this.SetValue(global::Xamarin.Forms.NavigationPage.BackButtonTitleProperty, "");
            
            mainGrid.SetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty, new Xamarin.Forms.RowDefinitionCollectionTypeConverter().ConvertFromInvariantString(@"Auto,*,Auto"));
            mainGrid.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0d);
            mainGrid.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            
            headerLayout.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            
            headerPancake.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "colorPancake1");
            headerPancake.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 50d);
            headerPancake.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            headerName.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            headerName.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "LabelItem");
            headerName.SetBinding(global::Xamarin.Forms.Label.TextProperty, "ObjSupport.Name");
            headerName.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "WhiteColor");
            headerName.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            headerPancake.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, headerName);
            headerLayout.Children.Add(headerPancake);
            
            supportErrorPancake.SetValue(global::Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(15d, 0d, 15d, 0d));
            supportErrorPancake.SetDynamicResource(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "WhiteColor");
            supportErrorPancake.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 40d);
            supportErrorPancake.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            supportErrorLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, 14d);
            supportErrorLabel.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start);
            supportErrorLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Start);
            supportErrorLabel.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "LabelItem");
            supportErrorLabel.SetDynamicResource(global::Xamarin.Forms.Label.TextColorProperty, "PrimaryColor");
            supportErrorText.Spans.Add(supportErrorSpan);
            supportErrorLabel.SetValue(global::Xamarin.Forms.Label.FormattedTextProperty, supportErrorText);
            supportErrorPancake.SetValue(global::Xamarin.Forms.ContentView.ContentProperty, supportErrorLabel);
            headerLayout.Children.Add(supportErrorPancake);
            
            headerLine.SetValue(global::Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(15d, 0d, 15d, 0d));
            headerLine.StyleClass = new List<string> { "SlimLine" };
            headerLine.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
            headerLayout.Children.Add(headerLine);
            mainGrid.Children.Add(headerLayout);
            
            contentGrid.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            carouselLayout.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(15d));
            
            indicator.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            indicator.SetValue(global::Xamarin.Forms.IndicatorView.IndicatorColorProperty, global::Xamarin.Forms.Color.Transparent);
            indicator.SetBinding(global::Xamarin.Forms.IndicatorView.PositionProperty, "Position");
            indicator.SetValue(global::Xamarin.Forms.IndicatorView.SelectedIndicatorColorProperty, global::Xamarin.Forms.Color.Transparent);
            var indicatorTemplateLoader = new SupportErrorsSignalPage.IndicatorTemplateLoader();
            indicatorTemplateLoader.parentValues = new object[] { indicator, carouselLayout, contentGrid, mainGrid, this };
            indicatorTemplateLoader.root = this;
            indicator.SetValue(global::Xamarin.Forms.IndicatorView.IndicatorTemplateProperty, new global::Xamarin.Forms.DataTemplate(new Func<object>(indicatorTemplateLoader.LoadDataTemplate)));
            carouselLayout.Children.Add(indicator);
            
            carousel.SetBinding(global::Xamarin.Forms.CarouselView.CurrentItemProperty, new global::Xamarin.Forms.Binding("CurrentSelected", global::Xamarin.Forms.BindingMode.OneWay));
            carousel.CurrentItemChanged += new System.EventHandler<Xamarin.Forms.CurrentItemChangedEventArgs>(CarouselView_CurrentItemChanged);
            carousel.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            carousel.SetValue(global::Xamarin.Forms.ItemsView.HorizontalScrollBarVisibilityProperty, global::Xamarin.Forms.ScrollBarVisibility.Never);
            carousel.IndicatorView = indicator;
            carousel.SetValue(global::Xamarin.Forms.CarouselView.IsScrollAnimatedProperty, false);
            carousel.SetValue(global::Xamarin.Forms.CarouselView.IsSwipeEnabledProperty, true);
            carousel.SetBinding(global::Xamarin.Forms.ItemsView.ItemsSourceProperty, new global::Xamarin.Forms.Binding("PageCarouselData", global::Xamarin.Forms.BindingMode.OneWay));
            carousel.SetValue(global::Xamarin.Forms.CarouselView.LoopProperty, false);
            carousel.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
            var carouselTemplateLoader = new SupportErrorsSignalPage.CarouselTemplateLoader();
            carouselTemplateLoader.parentValues = new object[] { carousel, carouselLayout, contentGrid, mainGrid, this };
            carouselTemplateLoader.root = this;
            carousel.SetValue(global::Xamarin.Forms.ItemsView.ItemTemplateProperty, new global::Xamarin.Forms.DataTemplate(new Func<object>(carouselTemplateLoader.LoadDataTemplate)));
            carouselLayout.Children.Add(carousel);
            contentGrid.Children.Add(carouselLayout);
            
            emptyLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            var isEmptyDataConverter = (global::Xamarin.Forms.IValueConverter)global::Xamarin.Forms.Application.Current.Resources["IsEmptyDataConverter"];
            emptyLayout.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, new global::Xamarin.Forms.Binding("PageCarouselData", global::Xamarin.Forms.BindingMode.OneWay, isEmptyDataConverter));
            emptyLayout.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
            emptyLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 0d);
            emptyLayout.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            
            noItemImage.Margin = new global::Xamarin.Forms.Thickness(0d);
            noItemImage.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 200d);
            noItemImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(@"NoItem.svg"));
            noItemImage.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            noItemImage.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 200d);
            emptyLayout.Children.Add(noItemImage);
            
            noDataLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty, global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Large, typeof(global::Xamarin.Forms.Label)));
            noDataLabel.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center);
            noDataLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, global::Xamarin.Forms.TextAlignment.Center);
            var noDataText = new BriviRel.Core.Helpers.TranslateResourceExtension();
            noDataText.Text = "Common_Message_NoData";
            noDataLabel.Text = (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)noDataText).ProvideValue(null);
            emptyLayout.Children.Add(noDataLabel);
            contentGrid.Children.Add(emptyLayout);
            mainGrid.Children.Add(contentGrid);
            
            footerLayout.SetValue(global::Xamarin.Forms.Grid.RowProperty, 2);
            footerLayout.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 60d);
            footerLayout.SetValue(global::Xamarin.Forms.StackLayout.SpacingProperty, 0d);
            footerLine.StyleClass = new List<string> { "SlimLine" };
            footerLine.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
            footerLayout.Children.Add(footerLine);
            
            closeButton.SetDynamicResource(global::Syncfusion.XForms.Buttons.SfButton.BackgroundColorProperty, "PrimaryColor");
            closeButton.SetBinding(global::Syncfusion.XForms.Buttons.SfButton.CommandProperty, "BackPageCommand");
            closeButton.SetValue(global::Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, new Xamarin.Forms.Thickness(20d));
            closeButton.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.CenterAndExpand);
            closeButton.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.StartAndExpand);
            closeButton.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 200d);
            footerLayout.Children.Add(closeButton);
            mainGrid.Children.Add(footerLayout);
            
            this.SetValue(global::Xamarin.Forms.ContentPage.ContentProperty, mainGrid);
        }
    }
}
