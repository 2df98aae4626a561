/*
 * Builds, in code, the card that shows one issue: a header row with a round status dot, the
 * request date, the truncated request text and a tappable favourite star, then a due-date row and
 * a processing-state row. The constructor loads the XAML, takes the view model from the binding
 * context it produced, and sets a date window around the current time. Every binding inside the
 * card, except the favourite command, is relative to the card's own binding context. Styling
 * values come from FindResource, which checks the page dictionary before the application one.
 */
using Syncfusion.XForms.Buttons;
using BriviRel.Core.ViewModels.Issue;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    public partial class ListIssuePage : ContentPage
    {
        /// <summary>
        /// Cast with "as", so this is null when the XAML binding context is missing or of another
        /// type; nothing here checks for that.
        /// </summary>
        ListIssueViewModel viewModel;
        DateTime slotStartTime;
        DateTime slotEndTime;

        public ListIssuePage()
        {
            InitializeComponent();
            viewModel = BindingContext as ListIssueViewModel;
            // Both bounds keep the current time of day: if now is the 10th at 14:00, the window
            // runs from the 7th at 14:00 to the 34th day counted from the 10th, also at 14:00.
            slotStartTime = DateTime.Now.AddDays(-3);
            slotEndTime = DateTime.Now.AddDays(+24);
            VisualStateManager.GoToState(lstAppointment, VisualStateManager.CommonStates.Normal);
        }

        /// <summary>
        /// Page resources override application resources with the same key. The caller's cast
        /// decides the type, so a resource stored under a key with a different type fails at that
        /// cast.
        /// </summary>
        private object FindResource(string key)
        {
            // The page may have no resource dictionary of its own, hence the null test before
            // looking inside it.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // There is no further fallback, so a key defined in neither dictionary is not handled
            // here.
            return Application.Current.Resources[key];
        }

        private View LoadIssueItemTemplate()
        {
            var card = new PancakeView
            {
                Padding = 10,
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            // Unlike the FindResource values, which are read once while the card is built, a
            // dynamic resource lets the background follow later changes to "WhiteColor".
            card.SetDynamicResource(VisualElement.BackgroundColorProperty, "WhiteColor");

            var content = new StackLayout { Spacing = 15 };

            // Status, request date, request text and favourite star
            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            // A corner radius of half the 18-unit size turns the box into a circle.
            var statusBox = new BoxView
            {
                CornerRadius = 9,
                HeightRequest = 18,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 18
            };
            // The dot's colour is derived from the item's Status by the converter taken from
            // resources.
            statusBox.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Status", converter: (IValueConverter)FindResource("StatusIssueColorConverter")));
            Grid.SetColumn(statusBox, 0);
            headerGrid.Children.Add(statusBox);

            // The unboxing cast needs the resource to be stored as a double; an integer resource
            // would fail here.
            var dateRequestLabel = new Label
            {
                FontSize = (double)FindResource("FontSize12"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalOptions = LayoutOptions.Center
            };
            dateRequestLabel.SetBinding(Label.TextProperty, new Binding("DateRequest", converter: (IValueConverter)FindResource("DateTimeViewConverter")));
            Grid.SetColumn(dateRequestLabel, 1);
            headerGrid.Children.Add(dateRequestLabel);

            // Column 2 is the only star column, so the request text gets whatever width the other
            // three auto columns leave, and tail truncation cuts off what does not fit.
            var contentRequestLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            contentRequestLabel.SetBinding(Label.TextProperty, new Binding("ContentRequest"));
            Grid.SetColumn(contentRequestLabel, 2);
            headerGrid.Children.Add(contentRequestLabel);

            var favoriteIcon = new IconView
            {
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            favoriteIcon.SetBinding(IconView.ForegroundProperty, new Binding("IsFavorites", converter: (IValueConverter)FindResource("FavoritesColorConverter")));
            favoriteIcon.SetValue(IconView.SourceProperty, "ic_star.png");
            var favoriteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The card's binding context is the issue item, so the command is found on the page's
            // binding context by using the page itself as the binding source.
            favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SetFavoriteIssueCommand", source: this));
            // The "." path passes the whole issue item as the command parameter, so the command
            // knows which item was tapped.
            favoriteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            favoriteIcon.GestureRecognizers.Add(favoriteTap);
            Grid.SetColumn(favoriteIcon, 3);
            headerGrid.Children.Add(favoriteIcon);

            content.Children.Add(headerGrid);

            // Due date
            var dueDateGrid = new Grid
            {
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(dueDateGrid, 0);

            var dueDateCaption = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(dueDateCaption, 0);

            // The icon colour is read once here, so a later change to "PrimaryColor" does not
            // repaint it.
            var dueDateIcon = new IconView
            {
                Foreground = (Color)FindResource("PrimaryColor"),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            dueDateIcon.SetValue(IconView.SourceProperty, "ic_date_range_black.png");
            dueDateCaption.Children.Add(dueDateIcon);

            dueDateCaption.Children.Add(new Label
            {
                FontFamily = (string)FindResource("myFontLatoBold"),
                Text = Translate("ListIssue_Label_DueDate"),
                TextColor = (Color)FindResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            dueDateGrid.Children.Add(dueDateCaption);

            // The due date's colour is a fixed RGB value rather than a resource, so it stays the
            // same whatever the resources hold.
            var dueDateLabel = new Label
            {
                FontFamily = (string)FindResource("myFontLatoBold"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = Color.FromRgb(255, 99, 72),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Due date and request date share the same converter, so both follow one display
            // format.
            dueDateLabel.SetBinding(Label.TextProperty, new Binding("DueDate", converter: (IValueConverter)FindResource("DateTimeViewConverter")));
            Grid.SetColumn(dueDateLabel, 1);
            dueDateGrid.Children.Add(dueDateLabel);

            content.Children.Add(dueDateGrid);

            // Processing state
            var stateGrid = new Grid
            {
                ColumnSpacing = 10,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(stateGrid, 0);

            var stateCaption = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(stateCaption, 0);

            var stateIcon = new IconView
            {
                Foreground = (Color)FindResource("PrimaryColor"),
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            stateIcon.SetValue(IconView.SourceProperty, "ic_event.png");
            stateCaption.Children.Add(stateIcon);

            stateCaption.Children.Add(new Label
            {
                FontFamily = (string)FindResource("myFontLatoBold"),
                Text = Translate("ListVehicle_Label_ByState"),
                TextColor = (Color)FindResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            });
            stateGrid.Children.Add(stateCaption);

            var statusLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)FindResource("myFontLatoBold"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.WordWrap,
                TextColor = (Color)FindResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The status label and noProcessLabel both sit in column 1. Which one is visible
            // depends only on what the two converters make of the same Status value.
            statusLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Status", converter: (IValueConverter)FindResource("NullOrEmptyToBoolConverter")));
            // The raw Status value is shown as text, with no converter.
            statusLabel.SetBinding(Label.TextProperty, new Binding("Status"));
            Grid.SetColumn(statusLabel, 1);
            stateGrid.Children.Add(statusLabel);

            var noProcessLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)FindResource("myFontLatoBold"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                LineBreakMode = LineBreakMode.WordWrap,
                Text = Translate("ListIssue_Label_NoProcess"),
                TextColor = (Color)FindResource("PrimaryColor"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // This label's text is a fixed translated caption, and only its visibility depends on
            // the item.
            noProcessLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Status", converter: (IValueConverter)FindResource("IsEmptyDataConverter")));
            Grid.SetColumn(noProcessLabel, 1);
            stateGrid.Children.Add(noProcessLabel);

            content.Children.Add(stateGrid);

            // Each call builds and returns a new, separate view tree, so cards never share
            // controls.
            card.Content = content;
            return card;
        }
    }
}
