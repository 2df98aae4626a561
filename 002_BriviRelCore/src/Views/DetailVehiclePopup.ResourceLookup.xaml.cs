/*
 * Looks up a resource key for this popup, checking the page's own resources before the
 * application-wide ones.
 */
namespace BriviRel.Core.Views
{
	using System.Collections.Generic;
	using FFImageLoading.Forms;
	using Rg.Plugins.Popup.Pages;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.PancakeView;

	public partial class DetailVehiclePopup : PopupPage
	{
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return value;
			// Reached only when the page lacks the key, so page entries override application
			// entries.
			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			// Null means neither dictionary holds the key.
			return null;
		}
	}
}
