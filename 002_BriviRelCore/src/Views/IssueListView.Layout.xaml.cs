/*
 * Builds the issue screen in code: three status tabs, a search and filter bar, a paged issue list
 * and an empty-state placeholder, all bound to the view model by property name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Behaviors;
using Syncfusion.ListView.XForms;
using FFImageLoading.Svg.Forms;
using BriviRel.Core.Controls;
using BriviRel.Core.Effects;
using BriviRel.Core.Helpers;

namespace BriviRel.Core.Views
{
	public partial class IssueListView : ContentView
	{
		/// <summary>
		/// List rows and the load-more footer are built by loader objects whose methods are set as
		/// the templates' LoadTemplate.
		/// </summary>
		private void InitializeComponent()
		{
			var textChangedEventArgsConverter = new TextChangedEventArgsConverter();
			Resources = new ResourceDictionary
			{
				{ "TextChangedEventArgsConverter", textChangedEventArgsConverter },
				{ "FavouriteIssueColor", new FavouriteIssueColor() },
				{ "DateTimeViewConverter", new DateTimeViewConverter() },
				{ "StatusTypeIssueColor", new StatusTypeIssueColor() },
				{ "DueDateIssueColor", new DueDateIssueColor() },
				{ "MinDateTimeConverter", new MinDateTimeConverter() }
			};
			BackgroundColor = (Color)Application.Current.Resources["WhiteColor"];
			root = this;

			var rootGrid = new Grid
			{
				Padding = new Thickness(10),
				RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,*")
			};

			// Status tabs
			var tabGrid = new Grid
			{
				ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*,*"),
				ColumnSpacing = 10,
				HeightRequest = 40
			};
			Grid.SetRow(tabGrid, 0);

			Frame CreateCountTab(string title, string backColorPath, string countPath, string tabIndex, int column)
			{
				var tab = new Frame { Padding = new Thickness(0), HasShadow = false };
				Grid.SetColumn(tab, column);
				tab.SetBinding(VisualElement.BackgroundColorProperty, new Binding(backColorPath));
				var tabTap = new TapGestureRecognizer { CommandParameter = tabIndex };
				tabTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PushIssueTypeTabCommand"));
				tab.GestureRecognizers.Add(tabTap);

				var tabContent = new Grid
				{
					ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*"),
					ColumnSpacing = 5,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				var titleLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.Start,
					Text = title,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				Grid.SetColumn(titleLabel, 0);
				tabContent.Children.Add(titleLabel);

				var countFrame = new Frame
				{
					Padding = new Thickness(0),
					BackgroundColor = (Color)Application.Current.Resources["DangerousColor"],
					CornerRadius = 10f,
					HasShadow = false,
					HeightRequest = 20,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 20
				};
				Grid.SetColumn(countFrame, 1);
				var countLabel = new Label
				{
					HorizontalTextAlignment = TextAlignment.Start,
					TextColor = (Color)Application.Current.Resources["WhiteColor"],
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				countLabel.SetBinding(Label.TextProperty, new Binding(countPath));
				countFrame.Content = countLabel;
				tabContent.Children.Add(countFrame);

				tab.Content = tabContent;
				return tab;
			}

			tabGrid.Children.Add(CreateCountTab("Chờ xử lý", "BackColorWaitingProcessIssueTab", "WaitingProcessIssueCount", "1", 0));
			tabGrid.Children.Add(CreateCountTab("Đang xử lý", "BackColorProcessingIssueTab", "ProcessingIssueCount", "2", 1));

			var completeTab = new Frame { Padding = new Thickness(0), HasShadow = false };
			Grid.SetColumn(completeTab, 2);
			completeTab.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackColorCompleteIssueTab"));
			var completeTap = new TapGestureRecognizer { CommandParameter = "3" };
			completeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PushIssueTypeTabCommand"));
			completeTab.GestureRecognizers.Add(completeTap);
			var completeContent = new StackLayout
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Orientation = StackOrientation.Horizontal,
				Spacing = 10,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			completeContent.Children.Add(new Label
			{
				HorizontalTextAlignment = TextAlignment.Start,
				Text = "Hoàn thành",
				VerticalOptions = LayoutOptions.CenterAndExpand
			});
			completeTab.Content = completeContent;
			tabGrid.Children.Add(completeTab);
			rootGrid.Children.Add(tabGrid);

			// Search and filter bar
			var searchBarGrid = new Grid
			{
				ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto,Auto"),
				ColumnSpacing = 5,
				HeightRequest = 40
			};
			Grid.SetRow(searchBarGrid, 1);

			var searchFrame = new Frame
			{
				Padding = new Thickness(5, 0, 0, 0),
				BorderColor = (Color)Application.Current.Resources["GrayColor2"],
				CornerRadius = 20f,
				HasShadow = false,
				HeightRequest = 40,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsClippedToBounds = true,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 40
			};
			Grid.SetColumn(searchFrame, 0);
			var selectDateTap = new TapGestureRecognizer();
			selectDateTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectToDateCommand"));
			searchFrame.GestureRecognizers.Add(selectDateTap);

			var searchGrid = new Grid
			{
				ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,Auto")
			};
			var searchEntry = new Entry
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Placeholder = "Tìm kiếm phương tiện",
				VerticalOptions = LayoutOptions.Center
			};
			searchEntry.SetBinding(Entry.TextProperty, new Binding("SearchedText"));
			var searchBehavior = new EventToCommandBehavior
			{
				EventArgsConverter = textChangedEventArgsConverter,
				EventName = "TextChanged"
			};
			searchBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("SearchIssueCommand"));
			searchEntry.Behaviors.Add(searchBehavior);
			searchEntry.Effects.Add(new BorderlessEffect());
			searchGrid.Children.Add(searchEntry);
			searchFrame.Content = searchGrid;
			searchBarGrid.Children.Add(searchFrame);

			var searchButton = new Xamarin.Forms.PancakeView.PancakeView
			{
				Padding = new Thickness(0),
				BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
				CornerRadius = new CornerRadius(20),
				HeightRequest = 40,
				WidthRequest = 40
			};
			Grid.SetColumn(searchButton, 1);
			var searchTap = new TapGestureRecognizer();
			searchTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("FilterIssueCommand"));
			searchButton.GestureRecognizers.Add(searchTap);
			var searchIcon = new IconView
			{
				Foreground = (Color)Application.Current.Resources["WhiteColor"],
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20
			};
			searchIcon.SetValue(IconView.SourceProperty, "ic_search.png");
			searchButton.Content = searchIcon;
			searchBarGrid.Children.Add(searchButton);

			var filterButton = new Xamarin.Forms.PancakeView.PancakeView
			{
				Padding = new Thickness(0),
				BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
				CornerRadius = new CornerRadius(20),
				HeightRequest = 40,
				WidthRequest = 40
			};
			Grid.SetColumn(filterButton, 2);
			var filterTap = new TapGestureRecognizer();
			filterTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PushIssueFilterPageCommand"));
			filterButton.GestureRecognizers.Add(filterTap);
			var filterIcon = new IconView
			{
				Foreground = (Color)Application.Current.Resources["WhiteColor"],
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20
			};
			filterIcon.SetValue(IconView.SourceProperty, "ic_filter.png");
			filterButton.Content = filterIcon;
			searchBarGrid.Children.Add(filterButton);
			rootGrid.Children.Add(searchBarGrid);

			// Issue list
			var listGrid = new Grid
			{
				Padding = new Thickness(0, 10, 0, 0),
				RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*"),
				RowSpacing = 0
			};
			Grid.SetRow(listGrid, 2);

			listInprocess = new SfListView
			{
				AutoFitMode = AutoFitMode.DynamicHeight,
				ItemSpacing = new Thickness(0),
				LoadMoreOption = LoadMoreOption.AutoOnScroll,
				SelectionBackgroundColor = Color.Transparent
			};
			Grid.SetRow(listInprocess, 0);
			listInprocess.SetBinding(SfListView.ItemsSourceProperty, new Binding("ListIssue", BindingMode.TwoWay));
			listInprocess.SetBinding(SfListView.LoadMoreCommandProperty, new Binding("LoadMoreItemsCommand"));
			listInprocess.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: listInprocess));
			listInprocess.SetBinding(SfListView.TapCommandProperty, new Binding("PushIssueDetailPageCommand"));

			var itemTemplate = new DataTemplate();
			var itemTemplateLoader = new ItemTemplateLoader
			{
				parentValues = new object[] { itemTemplate, listInprocess, listGrid, rootGrid, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
			listInprocess.ItemTemplate = itemTemplate;

			var loadMoreTemplate = new DataTemplate();
			var loadMoreTemplateLoader = new LoadMoreTemplateLoader
			{
				parentValues = new object[] { loadMoreTemplate, listInprocess, listGrid, rootGrid, this },
				root = this
			};
			((Xamarin.Forms.Internals.IDataTemplate)loadMoreTemplate).LoadTemplate = loadMoreTemplateLoader.LoadDataTemplate;
			listInprocess.LoadMoreTemplate = loadMoreTemplate;

			listGrid.Children.Add(listInprocess);
			rootGrid.Children.Add(listGrid);

			// Empty state
			var emptyDataLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Vertical,
				Spacing = 0,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(emptyDataLayout, 2);
			emptyDataLayout.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("ListIssue", BindingMode.TwoWay, (IValueConverter)Application.Current.Resources["IsEmptyDataConverter"]));

			emptyDataLayout.Children.Add(new SvgCachedImage
			{
				Margin = new Thickness(0),
				HeightRequest = 200,
				Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("NoItem.svg"),
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 200
			});
			emptyDataLayout.Children.Add(new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "Common_Message_NoDataJoinDay" }).ProvideValue(null)
			});
			rootGrid.Children.Add(emptyDataLayout);

			Content = rootGrid;
		}
	}
}
