/*
 * Wraps the native reverse geocoder in a task that yields an error code and an address, completing
 * from the request's callback.
 */
using System.Threading.Tasks;
using Foundation;
using ObviVik.Here.iOS.Extensions;
using ObviVik.Here.Models;
using ObviVik.Here.Services;
using NMAKit;

namespace ObviVik.Here.iOS.Services {
	public class HereReverseGeocodingService : IHereReverseGeocodingService
	{
		public Task <(HereError error, HereAddress address)> ReverseGeocode(HereGeoCoordinate coordinates)
		{
			var request = NMAGeocoder.SharedGeocoder.CreateReverseGeocodeRequestWithGeoCoordinates(coordinates.ToGeoCoordinates());
			// Every path in the callback completes this task once through TrySetResult.
			var tcs = new TaskCompletionSource<(HereError error, HereAddress data)>();
			
			request.StartWithBlock((req, data, error) => {
				try
				{
					// Any native error is returned with a null address.
					var nativeError = error?.ToHereError() ?? HereError.None;

					if (nativeError != HereError.None)
					{
						tcs.TrySetResult((nativeError, null));
						return;
					}
				
					// Only the first result is used; an empty or non-array response is reported as
					// NotFound rather than success with null.
					if(data is NSMutableArray resultsArr && resultsArr.Count > 0)
					{
						var result = resultsArr.GetItem<NMAReverseGeocodeResult>(0);
						// A first result without a location address also counts as NotFound.
						if (result?.Location?.Address is null)
						{
							tcs.TrySetResult((HereError.NotFound, null));
							return;
						}

						var address = result.Location.Address.ToAddress();
						tcs.TrySetResult((nativeError, address));
					}
					else
					{
						tcs.TrySetResult((HereError.NotFound, null));
					}
				}
				catch
				{
					// Any exception while reading the result becomes Unknown instead of leaving
					// the task incomplete.
					tcs.TrySetResult((HereError.Unknown, null));
				}
			});
			
			return tcs.Task;
		}
	}
}
