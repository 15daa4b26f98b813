/*
 * Android-specific initializer contract: adds a Context-based Initialize reporting success, and
 * exposes the engine's initialization error.
 */
using System.Threading.Tasks;

using Android.Content;

using Com.Here.Android.Mpa.Common;

using ObviVik.Here.Services;

namespace ObviVik.Here.Droid.Services
{
    public interface IHereDroidInitializerService : IHereInitializerService
    {
        OnEngineInitListenerError? Error { get; }

        Task<bool> Initialize(Context context);
    }
}
