#pragma warning disable 1591

[assembly: global::Android.Runtime.ResourceDesignerAttribute("BriviRel.Droid.Resource", IsApplication=true)]

namespace BriviRel.Droid
{
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.1.111")]
	public partial class Resource
	{
		
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
	}
}
#pragma warning restore 1591
