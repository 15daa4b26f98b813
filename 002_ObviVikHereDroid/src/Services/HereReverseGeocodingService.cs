/*
 * Reverse geocodes a coordinate with the HERE search API and returns the outcome as a Task of
 * error and address. ReverseGeocode builds the request, passes it a listener holding a
 * TaskCompletionSource and returns that task. The listener completes the task from the SDK
 * callback, mapping the error code and converting the first location's address.
 */
using System.Threading.Tasks;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Search;
using ObviVik.Here.Droid.Extensions;
using ObviVik.Here.Models;
using ObviVik.Here.Services;
using Java.Interop;
using Object = Java.Lang.Object;

namespace ObviVik.Here.Droid.Services
{
    public class HereReverseGeocodingService : IHereReverseGeocodingService
    {
        #region inner class

        private class ReverseGeocodingListener : Object, IResultListener
        {
            /// <summary>
            /// The task the caller awaits, completed by OnCompleted.
            /// </summary>
            private readonly TaskCompletionSource<(HereError, HereAddress)> _tcs;

            public ReverseGeocodingListener(TaskCompletionSource<(HereError, HereAddress)> tcs)
            {
                _tcs = tcs;
            }

            /// <summary>
            /// Success maps to the first Location's address; a missing location or address yields
            /// NotFound with a null address.
            /// </summary>
            public void OnCompleted(Object data, ErrorCode error)
            {
                // Any code other than Accepted, Created or None becomes Unknown and comes back
                // with a null address.
                HereError mappedError = error.ToError();
                if (mappedError == HereError.None)
                {
                    // take first result
                    Location location = data.JavaCast<Location>();
                    if (location?.Address == null)
                    {
                        _tcs.TrySetResult((HereError.NotFound, null));
                        return;
                    }
                    HereAddress address = location.Address.ToAddress();
                    _tcs.TrySetResult((mappedError, address));
                    return;
                }

                _tcs.TrySetResult((mappedError, null));
            }
        }
        #endregion

        public Task<(HereError error, HereAddress address)> ReverseGeocode(HereGeoCoordinate coordinates)
        {
            ReverseGeocodeRequest request =
                new ReverseGeocodeRequest(new GeoCoordinate(coordinates.Latitude, coordinates.Longitude,
                    coordinates.Altitude));

            TaskCompletionSource<(HereError error, HereAddress address)> tcs = new TaskCompletionSource<(HereError error, HereAddress address)>();
            // The returned task stays pending until the SDK calls OnCompleted; no timeout is
            // applied here.
            request.Execute(new ReverseGeocodingListener(tcs));
            return tcs.Task;
        }
    }
}
