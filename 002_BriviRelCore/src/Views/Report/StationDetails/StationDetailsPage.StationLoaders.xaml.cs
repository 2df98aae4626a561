/*
 * Builds the station details page's label views in code, reading fonts and converters from
 * resource dictionaries. The template classes pass their parent chain to FindResource, which
 * searches each parent's resources before the application's. Each LoadDataTemplate call creates a
 * new Label, so every item gets its own view.
 */
using BriviRel.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BriviRel.Core.Views.Report.StationDetails
{
    public partial class StationDetailsPage : ContentPage
    { 
    	/// <summary>
    	/// The first parent in the array whose Resources holds the key wins, then
    	/// Application.Current, otherwise null. For example, if both entries of [grid, page] define
    	/// the key, the grid's value is returned.
    	/// </summary>
    	private static object FindResource(object[] parents, string key)
    	{
    		if (parents != null)
    		{
    			foreach (object parent in parents)
    			{
    				// Entries that are not VisualElements, or that have no resource dictionary,
    				// are skipped rather than failing the lookup.
    				if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
    				{
    					return value;
    				}
    			}
    		}
    		if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
    		{
    			return appValue;
    		}
    		return null;
    	}
    	private sealed partial class TitleIntoStationTemplate
    	{
    		internal object LoadDataTemplate()
    		{
    			Label label = new Label();
    			label.SetValue(Label.FontAttributesProperty, new FontAttributesConverter().ConvertFromInvariantString("Bold"));
    			label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
    			TranslateResourceExtension translateResourceExtension = new TranslateResourceExtension();
    			translateResourceExtension.Text = "ReportStation_Header_TitleIntoStation";
    			// The key is translated once here with a null service provider. The text is a
    			// plain assignment, so it does not change later, while the text color below stays
    			// linked to its resource.
    			object value = ((IMarkupExtension)translateResourceExtension).ProvideValue(null);
    			label.Text = (string)value;
    			((global::Xamarin.Forms.Internals.IDynamicResourceHandler)label).SetDynamicResource(Label.TextColorProperty, "WhiteColor");
    			label.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
    			label.SetValue(Label.XAlignProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
    			label.SetValue(Label.YAlignProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
    			return label;
    		}
    	}
    	private sealed class TimeInStationTemplate
    	{
    		/// <summary>
    		/// Parent chain handed to FindResource. If it is null, only application resources are
    		/// searched.
    		/// </summary>
    		internal object[] parentValues;
    		internal StationDetailsPage root;
    		internal object LoadDataTemplate()
    		{
    			Label label = new Label();
    			object value = FindResource(parentValues, "FontSize10");
    			// Unboxing throws if FontSize10 is missing or is not a double.
    			label.FontSize = (double)value;
    			label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
    			label.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
    			object value2 = FindResource(parentValues, "DateTimeViewConverter");
    			// If DateTimeViewConverter is missing, the converter is null and TimeInStation is
    			// bound without conversion.
    			BindingBase bindingBase = new Binding("TimeInStation", converter: (IValueConverter)value2);
    			label.SetBinding(Label.TextProperty, bindingBase);
    			label.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
    			label.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
    			label.SetValue(Label.XAlignProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
    			label.SetValue(Label.YAlignProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
    			return label;
    		}
    	}
    	private sealed partial class StationColumnTemplate
    	{
    		/// <summary>
    		/// Parent chain that FindResource searches in array order.
    		/// </summary>
    		internal object[] parentValues;
    		internal StationDetailsPage root;
    	}
    }
}
