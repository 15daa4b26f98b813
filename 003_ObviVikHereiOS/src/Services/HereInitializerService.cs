/*
 * Configures the HERE iOS SDK's global application context from an IHereConfiguration and lets
 * callers await the outcome. Initialize registers the credentials and stops on an error; otherwise
 * it sets the map center, cache size and network access, then completes the task source that
 * WaitInitialize hands out. WaitInitialize throws until Initialize has run at least once.
 */
using System;
using System.Threading.Tasks;
using ObviVik.Here.iOS.Extensions;
using ObviVik.Here.Services;
using NMAKit;

namespace ObviVik.Here.iOS.Services
{
    public class HereInitializerService : IHereiOSInitializerService, IHereInitializerService
    {
        private readonly IHereConfiguration _configuration;
        private TaskCompletionSource<bool> _initWait;

        public bool IsInitialized { get; private set; }

        public bool HasError => Error != NMAApplicationContextError.None;

        public NMAApplicationContextError Error { get; private set; }

        public HereInitializerService(IHereConfiguration configuration)
        {
            _configuration = configuration;
        }

        public bool Initialize()
        {
            // A fresh task source on each call means waiters that took the earlier task keep the
            // earlier result.
            _initWait = new TaskCompletionSource<bool>();

            Error = NMAApplicationContext.SetAppIdAppCodeLicenseKeyMapVariant(_configuration.AppId,
                _configuration.AppCode, _configuration.LicenceKey, NMAMapVariant.Global);
            // A failed credential call skips the map center, cache and network settings and
            // completes waiters with false.
            if (HasError)
            {
                _initWait.TrySetResult(false);
                return false;
            }

            NMAApplicationContext.SetMapCenter(_configuration.DefaultMapCenter.ToGeoCoordinates());
            NMAApplicationContext.SetDiskCacheSize(1024);
            NMAApplicationContext.SetNetworkAccessAllowed(true);

            _initWait.TrySetResult(true);
            return true;
        }

        public Task<bool> WaitInitialize()
        {
            if (_initWait == null)
                throw new InvalidOperationException("Here iOS SDK not initialized");

            return _initWait.Task;
        }
    }
}
