/*
 * Builds in code the row view for each paper history record listed on PaperHistoriesPage.
 * PaperHistoryItemTemplate wraps CreatePaperHistoryItem in a DataTemplate. That method lays out a
 * two-column grid: vehicle plate and paper category sit on top, and three rows of small info grids
 * follow, each assembled from CreateIcon, CreateInfoGrid, CreateCaption and CreateValueLabel.
 * Values bind to properties of each item's binding context, and dates go through a "DateConverter"
 * looked up by FindResource. The whole item is wrapped in an outer grid whose second row is a
 * one-unit separator line.
 */
using System.Collections.Generic;
using BriviRel.Core.Controls;
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaperHistoriesPage : ContentPage
    {
        /// <summary>
        /// A new DataTemplate is returned on every read, and the template calls
        /// CreatePaperHistoryItem for each item view it creates, so no row shares controls with
        /// another.
        /// </summary>
        private DataTemplate PaperHistoryItemTemplate => new DataTemplate(CreatePaperHistoryItem);

        private View CreatePaperHistoryItem()
        {
            // Widths split 1.2 to 1: with 220 units available, column 0 gets 120 and column 1 gets
            // 100. The four auto rows hold plate/category (row 0), issue/expire (row 1),
            // creator/created (row 2) and updater/updated (row 3).
            var content = new Grid
            {
                Padding = new Thickness(10, 5),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1.2, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Vehicle plate
            var vehicleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                StyleClass = new List<string> { "BoldText" },
                VerticalOptions = LayoutOptions.Center
            };
            // Dynamic resources track later changes to the keyed value, so the size follows
            // whatever "MyFontSizeLarge" currently holds.
            vehicleLabel.SetDynamicResource(Label.FontSizeProperty, "MyFontSizeLarge");
            // The path has no explicit source, so it resolves against the binding context the list
            // gives each item.
            vehicleLabel.SetBinding(Label.TextProperty, "VehiclePlate");
            var vehicleStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Children = { CreateIcon("ic_vehiclesolid", "TextSecondaryColor", 20), vehicleLabel }
            };
            // No row or column is set, so the stack lands in row 0, column 0.
            content.Children.Add(vehicleStack);

            // Paper category
            var categoryLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                StyleClass = new List<string> { "BoldText" },
                VerticalOptions = LayoutOptions.Center
            };
            categoryLabel.SetBinding(Label.TextProperty, "PaperCategoryName");
            categoryLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
            var categoryStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Children = { CreateIcon("ic_paper_type", "TextSecondaryColor", 20), categoryLabel }
            };
            // Only the column is set; the row stays at the default 0, beside the plate.
            Grid.SetColumn(categoryStack, 1);
            content.Children.Add(categoryStack);

            // Date of issue
            var registerGrid = CreateInfoGrid(1, 0);
            registerGrid.Children.Add(CreateIcon("ic_date_range_black", "GreenColor", 18));
            // The top info rows use a 2-unit caption margin against 5 for the lower rows, which
            // have smaller 15-unit icons.
            var registerCaption = CreateCaption("PaperHistory_Label_Register", 2);
            registerCaption.SetDynamicResource(Label.TextColorProperty, "BluePrimaryColor");
            registerGrid.Children.Add(registerCaption);
            var issueDateLabel = CreateValueLabel(CreateDateBinding("DateOfIssue"), 1);
            issueDateLabel.SetDynamicResource(Label.TextColorProperty, "BluePrimaryColor");
            registerGrid.Children.Add(issueDateLabel);
            content.Children.Add(registerGrid);

            // Expire date
            var expireGrid = CreateInfoGrid(1, 1);
            expireGrid.Children.Add(CreateIcon("ic_date_range_black", "DangerousColor", 18));
            var expireCaption = CreateCaption("PaperHistory_Label_Expired", 2);
            expireCaption.SetDynamicResource(Label.TextColorProperty, "BluePrimaryColor");
            expireGrid.Children.Add(expireCaption);
            var expireDateLabel = CreateValueLabel(CreateDateBinding("ExpireDate"), 1);
            expireDateLabel.SetDynamicResource(Label.TextColorProperty, "BluePrimaryColor");
            expireGrid.Children.Add(expireDateLabel);
            content.Children.Add(expireGrid);

            // Creator
            var creatorGrid = CreateInfoGrid(2, 0);
            creatorGrid.Children.Add(CreateIcon("ic_account", "TextSecondaryColor", 15));
            creatorGrid.Children.Add(CreateCaption("PaperHistory_Label_Creator", 5));
            creatorGrid.Children.Add(CreateValueLabel(new Binding("UserCreated"), 1));
            content.Children.Add(creatorGrid);

            // Created date
            var createdGrid = CreateInfoGrid(2, 1);
            createdGrid.Children.Add(CreateIcon("ic_calendar_create", "TextSecondaryColor", 15));
            createdGrid.Children.Add(CreateCaption("PaperHistory_Label_DateCreate", 5));
            createdGrid.Children.Add(CreateValueLabel(CreateDateBinding("CreatedDate"), 1));
            content.Children.Add(createdGrid);

            // Updater
            var updaterGrid = CreateInfoGrid(3, 0);
            updaterGrid.Children.Add(CreateIcon("ic_account", "TextSecondaryColor", 15));
            var updaterCaption = CreateCaption("PaperHistory_Label_Updater", 5);
            // The updater caption expands and may wrap onto two lines, unlike the other captions,
            // which stay at the settings CreateCaption gives them.
            updaterCaption.HorizontalOptions = LayoutOptions.StartAndExpand;
            updaterCaption.HorizontalTextAlignment = TextAlignment.Start;
            updaterCaption.LineBreakMode = LineBreakMode.WordWrap;
            updaterCaption.MaxLines = 2;
            updaterGrid.Children.Add(updaterCaption);
            // -1 is Label.MaxLines' default value, so the updater name gets no explicit line cap,
            // while the other value labels are held to one line.
            updaterGrid.Children.Add(CreateValueLabel(new Binding("UserUpdated"), -1));
            content.Children.Add(updaterGrid);

            // Updated date
            var updatedGrid = CreateInfoGrid(3, 1);
            updatedGrid.Children.Add(CreateIcon("ic_calendar_update", "TextSecondaryColor", 15));
            var updatedCaption = CreateCaption("PaperHistory_Label_DateUpdate", 5);
            updatedCaption.HorizontalTextAlignment = TextAlignment.Start;
            updatedCaption.MaxLines = 1;
            updatedGrid.Children.Add(updatedCaption);
            updatedGrid.Children.Add(CreateValueLabel(CreateDateBinding("UpdatedDate"), 1));
            content.Children.Add(updatedGrid);

            // The separator goes in root row 1, whose fixed height of 1 makes it a one-unit line.
            // The content grid keeps the default row 0.
            var separator = new BoxView { StyleClass = new List<string> { "SlimLine" } };
            Grid.SetRow(separator, 1);

            var root = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1) }
                }
            };
            root.Children.Add(content);
            root.Children.Add(separator);
            return root;
        }

        /// <summary>
        /// The size goes to both width and height, so icons are square. No grid column is set, so
        /// in an info grid the icon takes column 0. The foreground colour is a dynamic resource
        /// keyed by colorKey.
        /// </summary>
        private static IconView CreateIcon(string source, string colorKey, double size)
        {
            var icon = new IconView
            {
                HeightRequest = size,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = size
            };
            icon.SetDynamicResource(IconView.ForegroundProperty, colorKey);
            icon.SetValue(IconView.SourceProperty, source);
            return icon;
        }

        /// <summary>
        /// Icon, caption and value fill columns 0, 1 and 2. The first two size to content and the
        /// value column takes the remaining width. Row and column place this grid inside the item's
        /// content grid.
        /// </summary>
        private static Grid CreateInfoGrid(int row, int column)
        {
            var grid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(grid, row);
            Grid.SetColumn(grid, column);
            return grid;
        }

        /// <summary>
        /// The text is translated once, when the view is built, and is not bound, so it does not
        /// change while the view exists. Column 1 puts it between icon and value.
        /// </summary>
        private static Label CreateCaption(string textKey, double leftMargin)
        {
            var label = new Label
            {
                Margin = new Thickness(leftMargin, 0, 0, 0),
                Text = Translate(textKey),
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(Label.FontSizeProperty, "MyFontSizeSmall");
            Grid.SetColumn(label, 1);
            return label;
        }

        /// <summary>
        /// Column 2 is the star-width column of the info grid, so long values are truncated at the
        /// tail once maxLines is reached.
        /// </summary>
        private static Label CreateValueLabel(BindingBase binding, int maxLines)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = maxLines,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(Label.FontSizeProperty, "MyFontSizeSmall");
            label.SetBinding(Label.TextProperty, binding);
            Grid.SetColumn(label, 2);
            return label;
        }

        /// <summary>
        /// The converter is looked up on every call. The cast throws if the resource under
        /// "DateConverter" is not an IValueConverter.
        /// </summary>
        private Binding CreateDateBinding(string path)
        {
            return new Binding(path, BindingMode.OneWay, (IValueConverter)FindResource("DateConverter"));
        }

        private object FindResource(string key)
        {
            // The page's own dictionary is checked first. Only if the key is missing there does
            // the application dictionary's indexer run, and it gives no default if the key is
            // absent there too.
            return Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];
        }
    }
}
