/*
 * Checks how HereInitializerService reports engine start-up in four cases: the licence check
 * refuses the credentials, the app code is blank, the cache path is a file, and a wait comes
 * before any start. A refused start still counts as initialized, with an error set. A cache
 * failure leaves the service uninitialized. Initialize returns false in both of these cases.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Com.Here.Android.Mpa.Common;
using ObviVik.Here.Droid;
using ObviVik.Here.Droid.Services;
using ObviVik.Here.Models;
using Xunit;

namespace ObviVikHereDroid.Tests
{
    public class HereInitializerServiceTests : DroidTest
    {
        private static readonly HerePosition Paris = new HerePosition(48.8566, 2.3522);

        [Fact]
        public async Task Initialize_IsRefusedByTheLicenceCheck()
        {
            var context = NewContext();
            var service = new HereInitializerService(new HereConfiguration("app-id", "app-code", "licence-key", Paris));

            Assert.False(await service.Initialize(context));

            // Refused credentials leave the service initialized with HasError set, and
            // WaitInitialize then returns the same false result.
            Assert.True(service.IsInitialized);
            Assert.True(service.HasError);
            Assert.Same(OnEngineInitListenerError.InvalidCredentials, service.Error);
            Assert.False(await service.WaitInitialize());
            // The map cache folder is created under the external files directory even though the
            // start is refused.
            Assert.True(Directory.Exists(Path.Combine(context.GetExternalFilesDir(null).ToString(), ".here-maps")));
        }

        [Fact]
        public async Task Initialize_WithoutAppCode_ReportsTheMissingCredential()
        {
            // An app code of a single space counts as missing.
            var service = new HereInitializerService(new HereConfiguration("app-id", " ", "licence-key", Paris));

            Assert.False(await service.Initialize(NewContext()));
            Assert.Same(OnEngineInitListenerError.MissingAppCredential, service.Error);
        }

        [Fact]
        public async Task Initialize_WithARejectedCachePath_CompletesWithFalse()
        {
            string notADirectory = Path.GetTempFileName();
            var service = new HereInitializerService(new HereConfiguration("app-id", "app-code", "licence-key", Paris));

            Task<bool> initialize = service.Initialize(new Android.Content.Context(notADirectory));

            // WhenAny against a 5 s delay checks that Initialize completes, and does not hang,
            // when the cache path is a file.
            Assert.Same(initialize, await Task.WhenAny(initialize, Task.Delay(5000)));
            Assert.False(await initialize);
            Assert.False(service.IsInitialized);
        }

        [Fact]
        public async Task WaitInitialize_BeforeInitialize_Throws()
        {
            var initializer = new HereInitializerService(new HereConfiguration("app-id", "app-code", "licence-key", Paris));

            await Assert.ThrowsAsync<InvalidOperationException>(() => initializer.WaitInitialize());
            // HereLocationService waits on the initializer, so it throws the same exception.
            await Assert.ThrowsAsync<InvalidOperationException>(() => new HereLocationService(initializer).WaitForInitialization());
        }
    }
}
