/*
 * Holds the HERE SDK credentials and the default map center as read-only values set once at
 * construction, which the initializer service reads when it configures the SDK.
 */
using ObviVik.Here.Models;

namespace ObviVik.Here.iOS
{
    public class HereConfiguration : IHereConfiguration
    {
        public string AppId { get; }

        public string AppCode { get; }

        public string LicenceKey { get; }

        public HerePosition DefaultMapCenter { get; }

        public HereConfiguration(string appId, string appCode, string licenceKey, HerePosition defaultMapCenter)
        {
            AppId = appId;
            AppCode = appCode;
            LicenceKey = licenceKey;
            DefaultMapCenter = defaultMapCenter;
        }
    }
}
