using NMAKit;

namespace ObviVik.Here.iOS.Services
{
    /// <summary>
    /// Turn-by-turn tracking in car mode through the shared HERE navigation manager.
    /// </summary>
    public class HereNavigationService : ObviVik.Here.Services.HereNavigationServiceBase
    {
        private NMANavigationManager NavigationManager
        {
            get => NMANavigationManager.SharedNavigationManager;
        }

        public HereNavigationService(ObviVik.Here.Services.IHereLocationService locationService) : base(locationService)
        {
        }
        
        public override void UseVocalNavigation(bool enable)
        {
            base.UseVocalNavigation(enable);

            NavigationManager.VoiceEnabled = enable;
        }

        protected override void InternalStartTracking()
        {
            const NMATransportMode mode = NMATransportMode.Car;

            // Map matching must be on and set to car before tracking starts, so MapMatchedPosition
            // is available to the location service.
            NMAPositioningManager.SharedPositioningManager.MapMatchingEnabled = true;
            NMAPositioningManager.SharedPositioningManager.MapMatchMode = NMAMapMatchMode.Car;

            NavigationManager.StartTrackingWithTransportMode(mode);
        }

        protected override void InternalStop()
        {
            NavigationManager.Stop();
            // Matching is switched off after navigation stops, so later updates go back to current
            // or raw positions.
            NMAPositioningManager.SharedPositioningManager.MapMatchingEnabled = false;
        }
    }
}
