/*
 * Maps a HERE search ErrorCode to HereError: Accepted, Created and None all count as success, and
 * every other code collapses to Unknown.
 */
using ObviVik.Here.Models;
using Com.Here.Android.Mpa.Search;

namespace ObviVik.Here.Droid.Extensions
{

    static class ErrorExtensions
    {
        public static HereError ToError(this ErrorCode error)
        {
            if (error == ErrorCode.Accepted || error == ErrorCode.Created || error == ErrorCode.None)
            {
                return HereError.None;
            }

            return HereError.Unknown;
        }
    }
}
