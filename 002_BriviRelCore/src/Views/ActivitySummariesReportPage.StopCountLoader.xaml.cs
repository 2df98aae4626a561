/*
 * Builds, in code, a cell template made of a horizontal stack holding one centered, non-wrapping
 * label. The label's text is bound to the whole data item through a stop-count converter, with the
 * element named "dataGrid" passed as the converter parameter. Resources and named elements are
 * found by searching the parent objects in parentValues in order, and resources then fall back to
 * the application's resources.
 */
using Xamarin.Forms;

namespace BriviRel.Core.Views
{
	public partial class ActivitySummariesReportPage : ContentPage
	{
		private sealed partial class StopCountCellTemplate
		{
			/// <summary>
			/// Each call creates a new layout and label, so every cell gets its own binding.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var stackLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal
				};

				var label = new Label
				{
					FontSize = (double)FindStaticResource("FontSize10"),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.NoWrap
				};
				// The path "." hands the entire item to the converter, not one of its properties.
				label.SetBinding(Label.TextProperty, new Binding(".")
				{
					Converter = (IValueConverter)FindStaticResource("SummaryStopCountConverter"),
					ConverterParameter = FindReference("dataGrid")
				});
				label.VerticalOptions = LayoutOptions.FillAndExpand;
				label.VerticalTextAlignment = TextAlignment.Center;

				stackLayout.Children.Add(label);
				return stackLayout;
			}

			/// <summary>
			/// The first parent whose Resources holds the key wins. A miss everywhere returns null,
			/// which makes the double cast of the font size throw.
			/// </summary>
			private object FindStaticResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
						{
							return value;
						}
					}
				}

				if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
				{
					return appValue;
				}

				return null;
			}

			/// <summary>
			/// Each parent's name scope is searched in order. If no parent has the name, the result
			/// is null and ConverterParameter stays null.
			/// </summary>
			private object FindReference(string name)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is Element element)
						{
							var found = element.FindByName<object>(name);
							if (found != null)
							{
								return found;
							}
						}
					}
				}

				return null;
			}
		}

		private sealed partial class PageCellTemplate
		{
			internal object[] parentValues;
			internal ActivitySummariesReportPage root;

			public PageCellTemplate()
			{
			}
		}
	}
}
