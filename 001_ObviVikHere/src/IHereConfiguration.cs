/*
 * Read-only settings: three credential strings and a default map center position.
 */
using ObviVik.Here.Models;

namespace ObviVik.Here
{
    public interface IHereConfiguration
    {
        string AppId { get; }
        string AppCode { get; }
        string LicenceKey { get; }
        HerePosition DefaultMapCenter { get; }
    }
}
