/*
 * Holds the app identifiers, licence key and default map centre given at construction, and exposes
 * them as read-only values through IHereConfiguration.
 */
using ObviVik.Here.Models;

namespace ObviVik.Here.Droid
{
    public class HereConfiguration : IHereConfiguration
    {
        public string AppId { get; }

        public string AppCode { get; }
        public string LicenceKey { get; }

        public HerePosition DefaultMapCenter { get; }

        /// <summary>
        /// No argument is checked, so null or empty values are stored exactly as passed.
        /// </summary>
        public HereConfiguration(string appId, string appCode, string licenceKey, HerePosition defaultMapCenter)
        {
            AppId = appId;
            AppCode = appCode;
            LicenceKey = licenceKey;
            DefaultMapCenter = defaultMapCenter;
        }
    }
}
