/*
 * Starts the HERE map engine and exposes the outcome as a Task<bool> that other services await.
 * Initialize builds the application context from the injected configuration and sets an isolated
 * disk cache folder under the app's external files directory. It then hands itself to the engine
 * as the init listener. The engine's completion callback records the error, marks the service
 * initialized and completes the task.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Com.Here.Android.Mpa.Common;
using ObviVik.Here.Services;
using Environment = System.Environment;
using Java.IO;

namespace ObviVik.Here.Droid.Services
{
    public class HereInitializerService : Java.Lang.Object, IOnEngineInitListener, IHereDroidInitializerService
    {
        private readonly IHereConfiguration _configuration;
        /// <summary>
        /// Null until Initialize runs; completed either by the rejected cache path or by the engine
        /// callback.
        /// </summary>
        private TaskCompletionSource<bool> _initWait;

        public bool IsInitialized { get; private set; }

        public bool HasError => Error != OnEngineInitListenerError.None;

        public OnEngineInitListenerError Error { get; private set; }

        public HereInitializerService(IHereConfiguration configuration)
        {
            _configuration = configuration;
        }

        public Task<bool> Initialize(Context context)
        {
            // Each call replaces the task, so a task returned by an earlier call stays pending if
            // the engine callback arrives after this call.
            _initWait = new TaskCompletionSource<bool>();
            ApplicationContext appContext = new ApplicationContext(context)
                 .SetAppIdCode(_configuration.AppId, _configuration.AppCode)
                 .SetLicenseKey(_configuration.LicenceKey)
                 .SetMapVariant(MapEngine.MapVariant.Global)
                 .SetDiskCacheSize(1024)
                 .SetMapCenter(_configuration.DefaultMapCenter.Latitude, _configuration.DefaultMapCenter.Longitude);
            // The engine is only started when the isolated cache path is accepted; if it is
            // rejected the returned task completes with false.
            if (MapSettings.SetIsolatedDiskCacheRootPath($"{context.GetExternalFilesDir(null)}{File.Separator}.here-maps"))
            {
                MapEngine.Instance.Init(appContext, this);
            }
            else
            {
                _initWait.TrySetResult(false);
            }
            
            return _initWait.Task;
        }

        /// <summary>
        /// Throws if Initialize was never called, so dependent services must run after it;
        /// otherwise returns the task Initialize created.
        /// </summary>
        public Task<bool> WaitInitialize()
        {
            if (_initWait == null)
            {
                throw new InvalidOperationException("Here Android SDK not initialized");
            }

            return _initWait.Task;
        }

        /// <summary>
        /// The engine is resumed only on success, yet IsInitialized becomes true even on failure,
        /// so callers must also check HasError or Error.
        /// </summary>
        public void OnEngineInitializationCompleted(OnEngineInitListenerError error)
        {
            if (error == OnEngineInitListenerError.None)
            {
                MapEngine.Instance.OnResume();
            }

            Error = error;
            IsInitialized = true;
            _initWait.TrySetResult(error == OnEngineInitListenerError.None);
        }
    }
}
