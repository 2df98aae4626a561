/*
 * Builds the row template for the group-selection list, where each row shows a selection checkbox,
 * the group name, an edit icon and a delete icon, with a thin line below. Row data binds to the
 * item, while icon visibility and tap commands bind through root's BindingContext, so one
 * page-level view model drives every row's actions.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	public partial class ChangeVehicleGroupSelectGroupPage : ContentPage
	{
        private DataTemplate CreateGroupItemTemplate()
        {
            // The factory lambda runs once for each row the list creates, so every row gets its
            // own controls and gesture recognizers.
            return new DataTemplate(() =>
            {
               // The fixed 30-unit column holds the checkbox and the star column gives the name
               // all leftover width. The two Auto columns size to the icons, so a hidden icon's
               // column takes no width.
               var grid =  new Grid()
                {
                    Padding = new Thickness(10,0,10,0),
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width =  30 },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = 1 }
                    }
                };

                var checkBox = new Syncfusion.XForms.Buttons.SfCheckBox
                {
                    CheckedColor = (Color)Application.Current.Resources["PrimaryColor"],
                    CornerRadius = 0,
                    HeightRequest = 25,
                    InputTransparent = true,
                    Scale = 0.7,
                };
                Grid.SetRow(checkBox, 0);
                Grid.SetColumn(checkBox, 0);
                checkBox.SetBinding(Syncfusion.XForms.Buttons.ToggleButton.IsCheckedProperty, new Binding("IsSelected", mode: BindingMode.TwoWay));

                grid.Children.Add(checkBox);

                var nameLabel = new Label
                {
                    FontAttributes = Xamarin.Forms.FontAttributes.Bold,
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(10),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(nameLabel, 0);
                Grid.SetColumn(nameLabel, 1);
                // The name is shown only when the converter stored under InvertBooleanConverter
                // turns IsEdit into true.
                nameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEdit", converter: (IValueConverter)Application.Current.Resources["InvertBooleanConverter"]));
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                var rightIconView = new Controls.IconView()
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    Foreground = (Color)Application.Current.Resources["PrimaryColor"],
                    HeightRequest = 15,
                    Source = "ic_handing.png",
                    WidthRequest = 15
                };
                // No row is set, so the icon stays in row 0, the default.
                Grid.SetColumn(rightIconView, 2);
                // With source root, the path is resolved on root rather than on the row item, so
                // every row reads the same flag.
                rightIconView.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsEnableEdit", source: root));
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditRowCommand", source: root));
                // The path "." passes the row's own item as the command parameter, which tells the
                // shared command which group was tapped.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                rightIconView.GestureRecognizers.Add(tapGestureRecognizer);

                grid.Children.Add(rightIconView);

                var deleteIconView = new Controls.IconView()
                {
                    Margin = new Thickness(0, 0, 20, 0),
                    Foreground = (Color)Application.Current.Resources["DangerousColor"],
                    HeightRequest = 15,
                    Source = "ic_delete.png",
                    WidthRequest = 15
                };
                Grid.SetColumn(deleteIconView, 3);
                // Visibility comes from the same page-level object as the edit icon, so delete is
                // shown or hidden for all rows at once.
                deleteIconView.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsEnableDelete", source: root));
                var deleteTapGestureRecognizer = new TapGestureRecognizer();
                deleteTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DeleteRowCommand", source: root));
                deleteTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                deleteIconView.GestureRecognizers.Add(deleteTapGestureRecognizer);

                grid.Children.Add(deleteIconView);
                // Spacing 0 keeps the SlimLine BoxView flush under the grid, so it acts as the row
                // separator.
                return new StackLayout
                {
                    Children =
                    {
                        grid,
                        new BoxView
                        {
                            StyleClass = new List<string> { "SlimLine" }
                        }
                    },
                    Spacing = 0
                };

            });
        }
    }
}
