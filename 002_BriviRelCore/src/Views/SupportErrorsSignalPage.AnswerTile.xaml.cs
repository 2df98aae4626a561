/*
 * Builds the view for one selectable answer tile and loads the page's compiled XAML. Each tile is
 * a Grid holding two overlapping pill-shaped frames that show the item's Name. The item's Selected
 * value decides which frame is visible. A tap sends the item to SelectedAnswerCommand on root's
 * binding context. Colors come partly from fixed values and partly from application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportErrorsSignalPage : ContentPage
    {
        /// <summary>
        /// Each call creates a new element tree, so every item gets its own views. All bindings
        /// resolve against the item set as BindingContext, except the tap command.
        /// </summary>
        private object LoadDataTemplate()
        {
            var selectedIcon = new Controls.IconView
            {
                Source = "ic_btnyes",
                WidthRequest = 10,
                HeightRequest = 10,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(selectedIcon, 0);
            // A dynamic resource lookup lets the check mark follow later changes to WhiteColor in
            // the resources.
            selectedIcon.SetDynamicResource(Controls.IconView.ForegroundProperty, "WhiteColor");

            var selectedIconFrame = new Frame
            {
                Padding = 0,
                BackgroundColor = Color.DeepSkyBlue,
                CornerRadius = 10,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20,
                HeightRequest = 20,
                Content = selectedIcon
            };
            selectedIconFrame.SetDynamicResource(Frame.BorderColorProperty, "WhiteColor");
            // The round badge and the outer selected frame both bind to Selected, so the badge is
            // only seen inside the visible selected pill.
            selectedIconFrame.SetBinding(VisualElement.IsVisibleProperty, "Selected");

            var selectedLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            selectedLabel.SetBinding(Label.TextProperty, "Name");
            selectedLabel.SetDynamicResource(Label.TextColorProperty, "WhiteColor");

            var selectedFrame = new Frame
            {
                Padding = 5,
                HeightRequest = 30,
                HasShadow = false,
                CornerRadius = 15,
                BackgroundColor = Color.DeepSkyBlue,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.DeepSkyBlue,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children = {
                        selectedIconFrame,
                        selectedLabel
                    }
                }
            };
            selectedFrame.SetBinding(VisualElement.IsVisibleProperty, "Selected");

            var unselectedLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            unselectedLabel.SetBinding(Label.TextProperty, "Name");
            unselectedLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");

            var unselectedFrame = new Frame
            {
                Padding = 5,
                BackgroundColor = Color.White,
                BorderColor = (Color)Application.Current.Resources["PrimaryColor"],
                CornerRadius = 15,
                HeightRequest = 30,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Children = {
                        unselectedLabel
                    }
                }
            };
            // The converter from application resources is applied to Selected, so this frame's
            // visibility is the converter's output rather than Selected itself.
            unselectedFrame.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Selected", converter: (IValueConverter)Application.Current.Resources["InvertBooleanConverter"]));

            var tapGesture = new TapGestureRecognizer();
            // The command is resolved through root's BindingContext rather than the item's own
            // context. The parameter binding "." passes the whole item.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectedAnswerCommand", source: root));
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");

            // No rows or columns are defined, so both frames share the single cell and overlap.
            // The gesture on the Grid covers whichever frame is showing.
            return new Grid
            {
                Children =
                {
                    selectedFrame,
                    unselectedFrame
                },
                GestureRecognizers =
                {
                    tapGesture
                }
            };
        }

        public SupportErrorsSignalPage()
        {
            // Loads the page's compiled XAML; elements declared there are not set until this
            // returns.
            InitializeComponent();
        }
    }
}
