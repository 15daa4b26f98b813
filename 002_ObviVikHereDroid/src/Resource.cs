/*
 * Declares a nested Style class inside Resource with a private constructor.
 */
namespace ObviVik.Here.Droid
{
	public partial class Resource
	{
		
		public partial class Style
		{
			/// <summary>
			/// Blocks creating instances from outside the class.
			/// </summary>
			private Style()
			{
			}
		}
	}
}
