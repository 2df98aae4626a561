/*
 * Builds the cell template for a pour-total summary: a horizontal row holding one centered label,
 * whose text a converter resource derives from the whole bound item. Resources are looked up on
 * the page, then on the application.
 */
using BriviRel.Core.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BriviRel.Core.Views
{
  public partial class FuelsSummariesReportPage : ContentPage
  {

    private DataTemplate CreatePourTotalTemplate()
    {
      // The factory runs once per instantiated cell, so each gets its own label and binding.
      return new DataTemplate(() =>
      {
        var totalLabel = new Label
        {
          FontSize = (double)FindResource("FontSize10"),
          HorizontalOptions = LayoutOptions.FillAndExpand,
          HorizontalTextAlignment = TextAlignment.Center,
          LineBreakMode = LineBreakMode.NoWrap,
          VerticalOptions = LayoutOptions.FillAndExpand,
          VerticalTextAlignment = TextAlignment.Center
        };
        // Path "." hands the converter the entire row object, with the element named "dataGrid" as
        // its parameter.
        totalLabel.SetBinding(Label.TextProperty,
          new Binding(".",
            converter: (IValueConverter)FindResource("SummaryPourTotalConverter"),
            converterParameter: this.FindByName<object>("dataGrid")));

        var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
        layout.Children.Add(totalLabel);
        return layout;
      });
    }

    /// <summary>
    /// Page resources shadow application ones with the same key; a missing key yields null, which
    /// makes the double cast for FontSize10 throw.
    /// </summary>
    private object FindResource(string key)
    {
      if (Resources != null && Resources.TryGetValue(key, out var value))
      {
        return value;
      }
      if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
      {
        return value;
      }
      return null;
    }
  }
}
