/*
 * Builds, in code, the header and cell views for the serial and vehicle plate columns of a table
 * on this page, and declares the fields of a further column template. Each header loader returns a
 * bold, white, centred label whose text comes from a translation key. Each cell loader returns a
 * centred view bound to a property of the row's binding context, sized from the "FontSize10"
 * resource.
 */
namespace BriviRel.Core.Views
{
	using BriviRel.Core.Helpers;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	public partial class SendEngineControlPage : global::Xamarin.Forms.ContentPage
	{
		private sealed class SerialHeaderTemplate
		{
			/// <summary>
			/// Holds the parent values array and the owning page for the loader; in this code only
			/// the cell templates read the page, for its resources.
			/// </summary>
			internal object[] parentValues;
			internal SendEngineControlPage root;

			public SerialHeaderTemplate() : base()
			{
			}

			internal object LoadDataTemplate()
			{
				// The translated text is resolved once, when the template loads, by calling the
				// markup extension directly rather than through XAML.
				var header = new Label
				{
					FontAttributes = FontAttributes.Bold,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "SendEngineControl_Table_Serial" }).ProvideValue(null),
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				return header;
			}
		}

		private sealed class SerialCellTemplate
		{
			internal object[] parentValues;
			internal SendEngineControlPage root;

			public SerialCellTemplate() : base()
			{
			}

			internal object LoadDataTemplate()
			{
				object fontSize = null;
				// Checks the page's own resources first. When no page is set or the key is absent
				// there, it falls back to the application-wide dictionary, whose indexer throws if
				// the key is missing there too.
				if (root == null || !root.Resources.TryGetValue("FontSize10", out fontSize))
				{
					fontSize = Application.Current.Resources["FontSize10"];
				}

				// The unboxing cast needs the resource to be stored as a double, or it throws.
				var label = new Label
				{
					FontSize = (double)fontSize,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// Each generated cell shows the OrderNumber value of the row object it is bound
				// to.
				label.SetBinding(Label.TextProperty, "OrderNumber");

				// The serial cell wraps its label in a StackLayout, while the plate cell returns
				// its label directly.
				var layout = new StackLayout();
				layout.Children.Add(label);
				return layout;
			}
		}

		private sealed class VehiclePlateHeaderTemplate
		{
			internal object[] parentValues;
			internal SendEngineControlPage root;

			public VehiclePlateHeaderTemplate() : base()
			{
			}

			internal object LoadDataTemplate()
			{
				var header = new Label
				{
					FontAttributes = FontAttributes.Bold,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = "SendEngineControl_Table_VehiclePlate" }).ProvideValue(null),
					TextColor = Color.White,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				return header;
			}
		}

		private sealed class VehiclePlateCellTemplate
		{
			internal object[] parentValues;
			internal SendEngineControlPage root;

			public VehiclePlateCellTemplate() : base()
			{
			}

			internal object LoadDataTemplate()
			{
				object fontSize = null;
				if (root == null || !root.Resources.TryGetValue("FontSize10", out fontSize))
				{
					fontSize = Application.Current.Resources["FontSize10"];
				}

				var label = new Label
				{
					FontSize = (double)fontSize,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				// Binds the label text to the row's VehiclePate property, using that path exactly
				// as written.
				label.SetBinding(Label.TextProperty, "VehiclePate");
				return label;
			}
		}

		private sealed partial class NextColumnTemplate
		{
			/// <summary>
			/// Same pair of loader fields as the other templates, set before loading.
			/// </summary>
			internal object[] parentValues;
			internal SendEngineControlPage root;

			public NextColumnTemplate() : base()
			{
			}
		}
	}
}
