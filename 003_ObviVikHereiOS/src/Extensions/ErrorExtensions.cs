/*
 * Turns an NSError into HereError by casting its numeric code; null means None.
 */
using Foundation;
using ObviVik.Here.Models;

namespace ObviVik.Here.iOS.Extensions {
	internal static class ErrorExtensions
	{
		public static HereError ToHereError(this NSError error)
		{
			return error == null ? HereError.None : (HereError)(int)error.Code;
		}
	}
}
