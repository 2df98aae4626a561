/*
 * Builds the vehicle-group selection page in code: search bar with add-group button, select-all
 * checkbox, tappable group list with empty-state view, and Back/Save buttons, all bound to
 * view-model members by name.
 */
using System.Collections.Generic;
using System.Reflection;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.Behaviors;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PancakeView;

namespace BriviRel.Core.Views
{ 
    public partial class ChangeVehicleGroupSelectGroupPage : global::Xamarin.Forms.ContentPage
    {
        private ChangeVehicleGroupSelectGroupPage root;
        private SfCheckBox checkBox;
        private SfListView listInprocess;

        /// <summary>
        /// Fills the root, checkBox and listInprocess fields, so they stay null until this runs.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("root", this);
            if (StyleId == null) {
                StyleId = "root";
            }
            root = this;

            BackgroundColor = (Color)Application.Current.Resources["WhiteColor"];

            var titleLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20d,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)Application.Current.Resources["WhiteColor"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, "Title");

            var titleGrid = new Grid
            {
                Margin = new Thickness(0, 0, 35, 0),
                ColumnSpacing = 10,
                HeightRequest = 44,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            titleGrid.Children.Add(titleLabel);
            NavigationPage.SetTitleView(this, titleGrid);

            var searchBehavior = new EventToCommandBehavior
            {
                EventName = "TextChanged",
                EventArgsConverter = (IValueConverter)Application.Current.Resources["TextChangedEventArgsConverter"]
            };
            searchBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "SearchVehicleGroupCommand");

            var searchEntry = new Entry
            {
                FontSize = (double)Application.Current.Resources["FontSize13"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Placeholder = new TranslateResourceExtension { Text = "Common_Button_Search" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center
            };
            searchEntry.Behaviors.Add(searchBehavior);
            searchEntry.Effects.Add(new BorderlessEffect());

            var searchIcon = new IconView
            {
                Margin = new Thickness(0, 0, 10, 0),
                Foreground = (Color)Application.Current.Resources["PrimaryColor"],
                HeightRequest = 20,
                WidthRequest = 20
            };
            searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");

            var searchStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { searchEntry, searchIcon }
            };

            var searchGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            searchGrid.Children.Add(searchStack);

            var searchFrame = new Frame
            {
                Padding = new Thickness(10, 0, 0, 0),
                BorderColor = (Color)Application.Current.Resources["GrayColor2"],
                CornerRadius = 20,
                HasShadow = false,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                Content = searchGrid
            };
            Grid.SetColumn(searchFrame, 0);

            var addGroupIcon = new IconView
            {
                Margin = new Thickness(5)
            };
            addGroupIcon.SetDynamicResource(IconView.ForegroundProperty, "WhiteColor");
            addGroupIcon.SetValue(IconView.SourceProperty, "ic_addnewvehiclegroup.png");

            var addGroupTap = new TapGestureRecognizer();
            addGroupTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowAddGroupCommand");

            var addGroupButton = new PancakeView
            {
                CornerRadius = new CornerRadius(22),
                HeightRequest = 40,
                WidthRequest = 40
            };
            Grid.SetColumn(addGroupButton, 1);
            addGroupButton.SetDynamicResource(VisualElement.BackgroundColorProperty, "PrimaryColor");
            addGroupButton.SetBinding(VisualElement.IsVisibleProperty, "IsShowButtonAddGroupForm");
            addGroupButton.GestureRecognizers.Add(addGroupTap);
            addGroupButton.Content = addGroupIcon;

            var searchBar = new StackLayout
            {
                Margin = new Thickness(10),
                HeightRequest = 40,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Children = { searchFrame, addGroupButton }
            };
            Grid.SetRow(searchBar, 0);
            searchBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRemoveGroupMode", converter: (IValueConverter)Application.Current.Resources["InvertBooleanConverter"]));

            var countLabel = new Label
            {
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(countLabel, 1);
            countLabel.SetBinding(Label.TextProperty, "CountVehicleString");

            var topLine = new BoxView
            {
                StyleClass = new List<string> { "SlimLine" }
            };
            topLine.SetBinding(VisualElement.IsVisibleProperty, "IsShowSelectAllGroup");

            checkBox = new SfCheckBox
            {
                CheckedColor = (Color)Application.Current.Resources["PrimaryColor"],
                Scale = 0.7
            };
            checkBox.SetValue(ToggleButton.ControlSizeProperty, 25d);
            checkBox.SetValue(SfCheckBox.CornerRadiusProperty, 0d);
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, "IsSelectAllGroup");
            nameScope.RegisterName("checkBox", checkBox);
            if (checkBox.StyleId == null) {
                checkBox.StyleId = "checkBox";
            }

            var allLabel = new Label
            {
                FontSize = 15d,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = new TranslateResourceExtension { Text = "Common_Label_All" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            var selectAllRow = new StackLayout
            {
                Margin = new Thickness(10, 5, 0, 5),
                Orientation = StackOrientation.Horizontal,
                Children = { checkBox, allLabel }
            };
            selectAllRow.SetBinding(VisualElement.IsVisibleProperty, "IsShowSelectAllGroup");

            var bottomLine = new BoxView
            {
                StyleClass = new List<string> { "SlimLine" }
            };
            bottomLine.SetBinding(VisualElement.IsVisibleProperty, "IsShowSelectAllGroup");

            var selectAllSection = new StackLayout
            {
                Spacing = 0,
                Children = { topLine, selectAllRow, bottomLine }
            };
            Grid.SetRow(selectAllSection, 0);
            selectAllSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListVehicleGroup", BindingMode.TwoWay, (IValueConverter)Application.Current.Resources["HasDataConverter"]));

            var listGrid = new Grid
            {
                Padding = new Thickness(0, 10, 0, 0),
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            Grid.SetRow(listGrid, 2);

            var contentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            Grid.SetRow(contentGrid, 0);

            var pageGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            listInprocess = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSpacing = new Thickness(0),
                SelectionBackgroundColor = Color.Transparent
            };
            Grid.SetRow(listInprocess, 1);
            listInprocess.SetBinding(SfListView.ItemsSourceProperty, "ListVehicleGroup");
            listInprocess.SetBinding(SfListView.TapCommandProperty, "SelectVehicleGroupRowCommand");
            nameScope.RegisterName("listInprocess", listInprocess);
            if (listInprocess.StyleId == null) {
                listInprocess.StyleId = "listInprocess";
            }

            listInprocess.ItemTemplate = CreateGroupItemTemplate();

            var noItemImage = new SvgCachedImage
            {
                HeightRequest = 200,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 200
            };
            noItemImage.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoItem.svg"));

            var noDataLabel = new Label
            {
                Text = new TranslateResourceExtension { Text = "Common_Message_NoData" }.ProvideValue(null),
                VerticalTextAlignment = TextAlignment.Center
            };

            var emptyView = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center,
                Children = { noItemImage, noDataLabel }
            };
            Grid.SetRow(emptyView, 1);
            emptyView.SetBinding(VisualElement.IsVisibleProperty, new Binding("ListVehicleGroup", BindingMode.TwoWay, (IValueConverter)Application.Current.Resources["IsEmptyDataConverter"]));

            listGrid.Children.Add(selectAllSection);
            listGrid.Children.Add(listInprocess);
            listGrid.Children.Add(emptyView);

            contentGrid.Children.Add(searchBar);
            contentGrid.Children.Add(countLabel);
            contentGrid.Children.Add(listGrid);

            var footerLine = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                StyleClass = new List<string> { "SlimLine" }
            };

            var backButton = new SfButton
            {
                Text = new TranslateResourceExtension { Text = "Common_Button_Back" }.ProvideValue(null),
                TextColor = (Color)Application.Current.Resources["PrimaryColor"]
            };
            backButton.SetValue(SfButton.PaddingProperty, new Thickness(0));
            backButton.SetDynamicResource(SfButton.BackgroundColorProperty, "WhiteColor");
            backButton.SetDynamicResource(SfButton.BorderColorProperty, "PrimaryColor");
            backButton.SetValue(SfBorder.BorderThicknessProperty, new Thickness(1));
            backButton.SetBinding(SfButton.CommandProperty, "BackPageCommand");
            backButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(25));
            backButton.SetValue(SfButton.FontSizeProperty, 14d);

            var saveButton = new SfButton
            {
                Text = new TranslateResourceExtension { Text = "Common_Button_Save" }.ProvideValue(null),
                TextColor = (Color)Application.Current.Resources["WhiteColor"]
            };
            Grid.SetColumn(saveButton, 1);
            saveButton.SetValue(SfButton.PaddingProperty, new Thickness(0));
            saveButton.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
            saveButton.SetBinding(SfButton.CommandProperty, "SaveGroupCommand");
            saveButton.SetValue(SfBorder.CornerRadiusProperty, new Thickness(25));
            saveButton.SetValue(SfButton.FontSizeProperty, 14d);

            var buttonGrid = new Grid
            {
                Margin = new Thickness(10, 5, 10, 10),
                Padding = new Thickness(5),
                ColumnSpacing = 5,
                HeightRequest = 45,
                VerticalOptions = LayoutOptions.EndAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            buttonGrid.Children.Add(backButton);
            buttonGrid.Children.Add(saveButton);

            var footer = new StackLayout
            {
                Children = { footerLine, buttonGrid }
            };
            Grid.SetRow(footer, 1);

            pageGrid.Children.Add(contentGrid);
            pageGrid.Children.Add(footer);

            Content = pageGrid;
        }
    }
}
