using Android.Content;
using Com.Here.Android.Mpa.Common;
using Com.Here.Android.Mpa.Guidance;
using ObviVik.Here.Services;
using Java.Util;
using System;
using Environment = System.Environment;

namespace ObviVik.Here.Droid.Services
{
    public class HereNavigationService : HereNavigationServiceBase
    {
        private NavigationManager NavigationManager => NavigationManager.Instance;

        private PositioningManager PositioningManager => PositioningManager.Instance;

        public HereNavigationService(IHereLocationService locationService) : base(locationService)
        {}

        /// <summary>
        /// Enabling sets full volume (1); disabling stops current playback rather than muting.
        /// </summary>
        public override void UseVocalNavigation(bool enable)
        {
            base.UseVocalNavigation(enable);
            NavigationManager.AudioPlayer audioPlayer = NavigationManager.GetAudioPlayer();
            if (enable)
            {
                audioPlayer.SetVolume(1);
            }
            else
            {
                audioPlayer.Stop();
            }
        }

        protected override void InternalStartTracking()
        {
            NavigationManager.StartTracking();
            // Map matching is enabled only while tracking and turned off again in InternalStop.
            PositioningManager.MapMatchingEnabled = true;
        }

        protected override void InternalStop()
        {
            PositioningManager.MapMatchingEnabled = false;
            NavigationManager.Stop();
        }
    }
}
