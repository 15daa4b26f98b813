#pragma warning disable 1591

namespace ObviVik.Here.Droid {
	
	
	/// <summary>
	///  Auto-generated class holding references to resources in the app's resource files.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.2.8.165")]
	public partial class Resource {
		
		public partial class Styleable {
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591
