/*
 * Builds the detailed filter page in code, with address pickers, distance entries, a checkbox and
 * an apply button, all bound by property name to the view model that Prism autowires.
 */
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Resources;
using Prism.Mvvm;
using Syncfusion.XForms.Buttons;
using System.Collections.Generic;
using Xamarin.Forms;
using Keyboard = Xamarin.Forms.Keyboard;
using FontAttributes = Xamarin.Forms.FontAttributes;

namespace BriviRel.Core.Views.Report.TransportBusiness
{
    public partial class DetailedFilterPage : ContentPage
    {
        private Frame cmbStartAddress, cmbEndAddress, inputMinimum, inputMaximum;
        private SfButton sfButtonAddExpense;

        public DetailedFilterPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The address entries are input-transparent, so taps reach their grid's tap recognizer,
        /// which runs the bound landmark command instead of opening a keyboard.
        /// </summary>
        private void InitializeComponent()
        {

            #region ----------------ResourceDictionary---------------

            Resources = new ResourceDictionary();
            Resources.Add("FontSizeHeader", 16d);
            Resources.Add("colorDataColumn", new Color(0d, 0.6784313917160034, 0.8980392217636108, 1d));
            Resources.Add("LabelHeader", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty,Value=FontAttributes.Bold },
                    new Setter { Property = Label.FontSizeProperty,Value=18d },
                    new Setter { Property = Label.FontFamilyProperty,Value="Lobster-Regular" }
                }
            });
            Resources.Add("LabelItem", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontAttributesProperty,Value=FontAttributes.Bold },
                    new Setter { Property = Label.FontSizeProperty,Value=18d },
                    new Setter { Property = Label.FontFamilyProperty,Value="Lobster-Regular" }
                }
            });
            #endregion ResourceDictionary

            Title = AppResource.ReportDetailedFilter_Label_TitlePage;
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            ScrollView ScrollFilter = new ScrollView();

            Grid GridMain = new Grid();
            GridMain.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition(){ Height=GridLength.Star},
                new RowDefinition(){ Height=GridLength.Auto},
            };
            GridMain.RowSpacing = 0;
            GridMain.VerticalOptions = LayoutOptions.FillAndExpand;

            StackLayout StackPageContainer = new StackLayout();
            StackPageContainer.Orientation = StackOrientation.Vertical;
            StackPageContainer.Padding = new Thickness(10);
            StackPageContainer.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            StackPageContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackPageContainer.Spacing = 15;
            StackPageContainer.VerticalOptions = LayoutOptions.FillAndExpand;

            #region  ------------------StartAddress--------------
            #region StartAddressTitle

            StackLayout StackStartAddress = new StackLayout();
            StackStartAddress.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackStartAddress.Spacing = 10;

            Label lblStartAddress = new Label() { VerticalOptions = LayoutOptions.Center };
            lblStartAddress.SetDynamicResource(Label.FontSizeProperty, "FontSizeHeader");
            lblStartAddress.Text = AppResource.ReportBusiness_Header_TitleStartAddress;
            lblStartAddress.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblStartAddress.LineBreakMode = LineBreakMode.MiddleTruncation;
            lblStartAddress.TextColor = Color.Black;
            StackStartAddress.Children.Add(lblStartAddress);
            #endregion

            cmbStartAddress = new Frame();
            cmbStartAddress.Padding = new Thickness(0, 5, 0, 0);
            cmbStartAddress.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            cmbStartAddress.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            cmbStartAddress.CornerRadius = 5;
            cmbStartAddress.HasShadow = false;
            cmbStartAddress.HeightRequest = 35;
            cmbStartAddress.HorizontalOptions = LayoutOptions.FillAndExpand;
            cmbStartAddress.IsClippedToBounds = true;
            cmbStartAddress.VerticalOptions = LayoutOptions.Center;

            Grid gridStart = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition(){ Width=GridLength.Star},
                    new ColumnDefinition(){ Width=GridLength.Auto},
                },
                Padding = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            var tapStart = new TapGestureRecognizer();
            tapStart.SetBinding(TapGestureRecognizer.CommandProperty, "PushLandmarkCommandStart");
            gridStart.GestureRecognizers.Add(tapStart);

            Entry enInputLocationStart = new Entry();
            Grid.SetColumn(enInputLocationStart, 0);
            enInputLocationStart.SetDynamicResource(Entry.FontSizeProperty, "FontSizeTextPut11");
            enInputLocationStart.HorizontalOptions = LayoutOptions.FillAndExpand;
            enInputLocationStart.InputTransparent = true;
            enInputLocationStart.Placeholder = AppResource.ReportDetailedFilter_Combobox_ChoosingDeparture;
            enInputLocationStart.SetBinding(Entry.TextProperty, "SelectedLocationStart.Value");
            enInputLocationStart.VerticalOptions = LayoutOptions.Center;
            enInputLocationStart.Effects.Add(new BorderlessEffect());


            gridStart.Children.Add(enInputLocationStart);
            var imgStart = new IconView
            {
                HeightRequest = 15,
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ic_sortdown.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15,
            };
            Grid.SetColumn(imgStart, 1);
            imgStart.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            gridStart.Children.Add(imgStart);
            cmbStartAddress.Content = gridStart;
            StackStartAddress.Children.Add(cmbStartAddress);


            #endregion StartAddress

            #region --------------EndAdress---------------
            #region EndAdressTitle

            StackLayout StackEndAddress = new StackLayout();
            StackEndAddress.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackEndAddress.Spacing = 10;

            Label lblEndAddress = new Label() { VerticalOptions = LayoutOptions.Center };
            lblEndAddress.SetDynamicResource(Label.FontSizeProperty, "FontSizeHeader");
            lblEndAddress.Text = AppResource.ReportBusiness_Header_TitleEndAddress;
            lblEndAddress.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblEndAddress.LineBreakMode = LineBreakMode.MiddleTruncation;
            lblEndAddress.TextColor = Color.Black;
            StackEndAddress.Children.Add(lblEndAddress);
            #endregion

            cmbEndAddress = new Frame();
            cmbEndAddress.Padding = new Thickness(0, 5, 0, 0);
            cmbEndAddress.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            cmbEndAddress.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            cmbEndAddress.CornerRadius = 5;
            cmbEndAddress.HasShadow = false;
            cmbEndAddress.HeightRequest = 35;
            cmbEndAddress.HorizontalOptions = LayoutOptions.FillAndExpand;
            cmbEndAddress.IsClippedToBounds = true;
            cmbEndAddress.VerticalOptions = LayoutOptions.Center;

            Grid gridEnd = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition(){ Width=GridLength.Star},
                    new ColumnDefinition(){ Width=GridLength.Auto},
                },
                Padding = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var tapEnd = new TapGestureRecognizer();
            tapEnd.SetBinding(TapGestureRecognizer.CommandProperty, "PushLandmarkCommandEnd");
            gridEnd.GestureRecognizers.Add(tapEnd);

            Entry enInputLocationEnd = new Entry();
            Grid.SetColumn(enInputLocationEnd, 0);
            enInputLocationEnd.SetDynamicResource(Entry.FontSizeProperty, "FontSizeTextPut11");
            enInputLocationEnd.HorizontalOptions = LayoutOptions.FillAndExpand;
            enInputLocationEnd.InputTransparent = true;
            enInputLocationEnd.Placeholder = AppResource.ReportDetailedFilter_Combobox_ChoosingArrival;
            enInputLocationEnd.SetBinding(Entry.TextProperty, "SelectedLocationEnd.Value");
            enInputLocationEnd.VerticalOptions = LayoutOptions.Center;
            enInputLocationEnd.Effects.Add(new BorderlessEffect());


            gridEnd.Children.Add(enInputLocationEnd);

            var imgEnd = new IconView
            {
                HeightRequest = 15,
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ic_sortdown.png",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15,
            };
            Grid.SetColumn(imgEnd, 1);
            imgEnd.SetDynamicResource(IconView.ForegroundProperty, "BlackColor");
            gridEnd.Children.Add(imgEnd);

            cmbEndAddress.Content = gridEnd;
            StackEndAddress.Children.Add(cmbEndAddress);


            #endregion

            #region ---------------MinKm-------------------
            StackLayout StackMinKm = new StackLayout();
            StackMinKm.Orientation = StackOrientation.Vertical;

            #region MinKmTitle

            StackMinKm.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackMinKm.Spacing = 10;

            Label lblMinKm = new Label() { VerticalOptions = LayoutOptions.Center };
            lblMinKm.SetDynamicResource(Label.FontSizeProperty, "FontSizeHeader");
            lblMinKm.Text = AppResource.ReportDetailedFilter_Label_MinimumDistance;
            lblMinKm.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblMinKm.LineBreakMode = LineBreakMode.MiddleTruncation;
            lblMinKm.TextColor = Color.Black;
            StackMinKm.Children.Add(lblMinKm);
            #endregion

            inputMinimum = new Frame();
            inputMinimum.Padding = new Thickness(0, 5, 0, 0);
            inputMinimum.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            inputMinimum.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            inputMinimum.CornerRadius = 5;
            inputMinimum.HasShadow = false;
            inputMinimum.HeightRequest = 35;
            inputMinimum.HorizontalOptions = LayoutOptions.FillAndExpand;
            inputMinimum.IsClippedToBounds = true;
            inputMinimum.VerticalOptions = LayoutOptions.Center;

            Grid gridMinKm = new Grid()
            {
                Padding = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };


            Entry enItemMinKm = new Entry();

            enItemMinKm.Keyboard = Keyboard.Numeric;
            enItemMinKm.SetDynamicResource(Entry.FontSizeProperty, "FontSizeTextPut11");
            enItemMinKm.HorizontalOptions = LayoutOptions.FillAndExpand;
            enItemMinKm.SetBinding(Entry.TextProperty, "MinKm");
            enItemMinKm.VerticalOptions = LayoutOptions.Center;
            enItemMinKm.Effects.Add(new BorderlessEffect());

            gridMinKm.Children.Add(enItemMinKm);

            inputMinimum.Content = gridMinKm;
            StackMinKm.Children.Add(inputMinimum);
            #endregion Minimum

            #region ---------------MaximumKm-------------------
            StackLayout StackMaximum = new StackLayout();
            StackMaximum.Orientation = StackOrientation.Vertical;

            #region MaximumKm

            StackMaximum.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackMaximum.Spacing = 10;

            Label lblMaximum = new Label() { VerticalOptions = LayoutOptions.Center };
            lblMaximum.SetDynamicResource(Label.FontSizeProperty, "FontSizeHeader");
            lblMaximum.Text = AppResource.ReportDetailedFilter_Label_MaximumDistance;
            lblMaximum.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblMaximum.LineBreakMode = LineBreakMode.MiddleTruncation;
            lblMaximum.TextColor = Color.Black;
            StackMaximum.Children.Add(lblMaximum);
            #endregion


            inputMaximum = new Frame();
            inputMaximum.Padding = new Thickness(0, 5, 0, 0);
            inputMaximum.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            inputMaximum.SetDynamicResource(Frame.BorderColorProperty, "GrayColor2");
            inputMaximum.CornerRadius = 5;
            inputMaximum.HasShadow = false;
            inputMaximum.HeightRequest = 35;
            inputMaximum.HorizontalOptions = LayoutOptions.FillAndExpand;
            inputMaximum.IsClippedToBounds = true;
            inputMaximum.VerticalOptions = LayoutOptions.Center;

            Grid gridMaximum = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition(){ Width=GridLength.Star},
                },
                Padding = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            var tapMaximum = new TapGestureRecognizer();
            tapMaximum.SetBinding(TapGestureRecognizer.CommandProperty, "PushEndAddressCommand");
            gridMaximum.GestureRecognizers.Add(tapMaximum);

            Entry enItemMaximum = new Entry();

            enItemMaximum.Keyboard = Keyboard.Numeric;
            enItemMaximum.SetDynamicResource(Entry.FontSizeProperty, "FontSizeTextPut11");
            enItemMaximum.HorizontalOptions = LayoutOptions.FillAndExpand;
            enItemMaximum.SetBinding(Entry.TextProperty, "MaxKm");
            enItemMaximum.VerticalOptions = LayoutOptions.Center;
            enItemMaximum.Effects.Add(new BorderlessEffect());

            gridMaximum.Children.Add(enItemMaximum);

            inputMaximum.Content = gridMaximum;
            StackMaximum.Children.Add(inputMaximum);

            #endregion Maximum


            #region -----CompleteTrip----
            StackLayout StackCompleteTrip = new StackLayout();
            StackCompleteTrip.HorizontalOptions = LayoutOptions.FillAndExpand;
            StackCompleteTrip.Spacing = 10;

            SfCheckBox sfCheckBoxCompleteTrip = new SfCheckBox();
            sfCheckBoxCompleteTrip.SetDynamicResource(SfCheckBox.CheckedColorProperty, "PrimaryColor");
            sfCheckBoxCompleteTrip.FontSize = 16;
            sfCheckBoxCompleteTrip.HorizontalOptions = LayoutOptions.Start;
            sfCheckBoxCompleteTrip.SetBinding(SfCheckBox.IsCheckedProperty, "ISCheckAddress");
            sfCheckBoxCompleteTrip.Text = AppResource.ReportDetailedFilter_CheckBox_NoChoosing;
            sfCheckBoxCompleteTrip.TextColor = Color.Black;


            StackCompleteTrip.Children.Add(sfCheckBoxCompleteTrip);
            #endregion

            StackPageContainer.Children.Add(StackStartAddress);
            StackPageContainer.Children.Add(StackEndAddress);
            StackPageContainer.Children.Add(StackMinKm);
            StackPageContainer.Children.Add(StackMaximum);
            StackPageContainer.Children.Add(StackCompleteTrip);

            GridMain.Children.Add(StackPageContainer, 0, 0);

            #region StackSearch

            StackLayout StackSearch = new StackLayout();
            StackSearch.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");
            StackSearch.HeightRequest = 60;
            StackSearch.Spacing = 0;

            BoxView boxViewStackSearch = new BoxView();
            boxViewStackSearch.StyleClass = new List<string> { "SlimLine" };
            boxViewStackSearch.VerticalOptions = LayoutOptions.StartAndExpand;

            StackSearch.Children.Add(boxViewStackSearch);

            sfButtonAddExpense = new SfButton();
            sfButtonAddExpense.SetDynamicResource(SfButton.BackgroundColorProperty, "PrimaryColor");
            sfButtonAddExpense.SetBinding(SfButton.CommandProperty, "ExcuteFilterCommand");
            sfButtonAddExpense.CornerRadius = new Thickness(20);
            sfButtonAddExpense.HorizontalOptions = LayoutOptions.CenterAndExpand;
            sfButtonAddExpense.Text = AppResource.ReportDetailedFilter_btn_Apply;
            sfButtonAddExpense.VerticalOptions = LayoutOptions.StartAndExpand;
            sfButtonAddExpense.WidthRequest = 200;
            StackSearch.Children.Add(sfButtonAddExpense);
            #endregion

            GridMain.Children.Add(StackSearch, 0, 1);

            ScrollFilter.Content = GridMain;
            Content = ScrollFilter;
        }
    }
}
