/*
 * Shared lifecycle for location services: Start and Stop take the same one-slot semaphore, skip
 * the work when the service is already in the requested state, and hand the platform work to
 * InternalStart and InternalStop. Derived classes publish readings through the protected Location
 * setter, which raises LocationChanged for non-null values.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObviVik.Here.Models;

namespace ObviVik.Here.Services
{
    /// <summary>
    /// Event payload carrying the position just assigned; the setter only builds one for a non-null
    /// value.
    /// </summary>
    public class LocationChangedEventArgs : EventArgs
    {
        public HereGeoPosition NewLocation { get; }
        public LocationChangedEventArgs(HereGeoPosition newLocation)
        {
            NewLocation = newLocation;
        }
    }

    public abstract class HereLocationServiceBase : IHereLocationService
    {
        public abstract Task<bool> WaitForInitialization();
        protected abstract Task<bool> InternalStart(HereLocationMethod locationMethod, bool enableBackgroundMode);
        protected abstract Task<bool> InternalStop();

        private HereGeoPosition _location;
        public HereGeoPosition Location
        {
            get => _location;
            protected set
            {
                // An equal value returns early, so repeated identical readings raise no event;
                // assigning null clears the field without notifying anyone.
                if (_location == value)
                {
                    return;
                }

                _location = value;
                if (value != null)
                {
                    LocationChanged?.Invoke(this, new LocationChangedEventArgs(value));
                }
            }
        }

        public bool IsStarted { get; set; } = false;
        public event EventHandler<LocationChangedEventArgs> LocationChanged;
        
        /// <summary>
        /// One slot, so the bodies of Start and Stop never run at the same time.
        /// </summary>
        private readonly SemaphoreSlim _mutex = new SemaphoreSlim(1, 1);

        public async Task<bool> Start(HereLocationMethod locationMethod, bool enableBackgroundMode)
        {
            // Awaited before the try, so the finally only releases a slot this call actually
            // holds.
            await _mutex.WaitAsync();
            try
            {
                // A second Start returns true without calling InternalStart, so the new method and
                // background arguments are ignored.
                if (IsStarted)
                {
                    return true;
                }

                if (!await InternalStart(locationMethod, enableBackgroundMode))
                {
                    return false;
                }

                IsStarted = true;
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from the subclass hook are written to the console and reported as
                // false, leaving IsStarted unchanged.
                Console.WriteLine(ex);
                return false;
            }
            finally
            {
                _mutex.Release();
            }
        }

        public async Task<bool> Stop()
        {
            await _mutex.WaitAsync();
            try
            {
                if (!IsStarted)
                {
                    return true;
                }

                if (!await InternalStop())
                {
                    return false;
                }

                IsStarted = false;
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return false;
            }
            finally
            {
                _mutex.Release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Empty hook for subclasses to release resources; Dispose calls it with true and then
        /// suppresses finalization.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
