/*
 * Builds the header and cell templates for an Action column and a Status column on this page.
 * Headers are bold white centred labels whose text comes from a translation key. Cells are centred
 * labels whose text is bound to a property of the row object. Cell font size is looked up as a
 * resource, first on the page and then on the application.
 */
#pragma warning disable RCS1036 // Remove unnecessary blank line.
#pragma warning disable RCS1213 // Remove unused member declaration.
namespace BriviRel.Core.Views
{
	using global::System;
	using global::System.CodeDom.Compiler;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Diagnostics;
	using global::System.IO;
	using global::System.Linq;
	using global::System.Net;
	using global::System.Reflection;
	using global::System.Runtime.CompilerServices;
	using global::System.Text;
	using global::System.Threading.Tasks;
	using global::System.Windows.Input;
	using global::System.Xml;
	using global::BriviRel.Core.Helpers;
	using global::FFImageLoading.Svg.Forms;
	using global::Syncfusion.SfDataGrid.XForms;
	using global::Syncfusion.XForms.Buttons;
	using global::Syncfusion.XForms.PopupLayout;
	using global::Syncfusion.XForms.TextInputLayout;
	using global::Xamarin.Forms;
	using global::Xamarin.Forms.Xaml;

	public partial class SendEngineControlPage : global::Xamarin.Forms.ContentPage
	{
		private DataTemplate CreateActionHeaderTemplate()
		{
			// The lambda runs each time the template is instantiated, so each header gets its own
			// Label.
			return new DataTemplate(() => CreateHeaderLabel("SendEngineControl_Table_Action"));
		}

		private DataTemplate CreateActionCellTemplate()
		{
			// "ActionStr" is a binding path on the row's data object, not a translation key.
			return new DataTemplate(() => CreateCellLabel("ActionStr"));
		}

		private DataTemplate CreateStatusHeaderTemplate()
		{
			return new DataTemplate(() => CreateHeaderLabel("SendEngineControl_Table_Status"));
		}

		private DataTemplate CreateStatusCellTemplate()
		{
			return new DataTemplate(() => CreateCellLabel("StateStr"));
		}

		private static Label CreateHeaderLabel(string textKey)
		{
			// The translation is resolved once, when the label is built, with no service provider
			// passed to ProvideValue.
			return new Label
			{
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Text = (string)((IMarkupExtension)new TranslateResourceExtension { Text = textKey }).ProvideValue(null),
				TextColor = Color.White,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
		}

		private Label CreateCellLabel(string bindingPath)
		{
			var label = new Label
			{
				FontSize = (double)FindStaticResource("FontSize10"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};
			// With no explicit source, the binding resolves against the label's inherited
			// BindingContext.
			label.SetBinding(Label.TextProperty, bindingPath);
			return label;
		}

		private object FindStaticResource(string key)
		{
			// Resources is checked for null before the lookup, and a page-level entry takes
			// precedence over an application-level one.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			return Application.Current.Resources[key];
		}
	}
}
