/*
 * Checks how the iOS initializer reports credential failures from the SDK's licence check. A
 * refused initialization returns false and sets HasError and Error, and WaitInitialize then
 * finishes with false. Waiting before any Initialize call throws instead.
 */
using System;
using System.Threading.Tasks;
using NMAKit;
using ObviVik.Here.iOS;
using ObviVik.Here.iOS.Services;
using ObviVik.Here.Models;
using Xunit;

namespace ObviVikHereiOS.Tests
{
    public class HereInitializerServiceTests : IOSTest
    {
        private static HereInitializerService Service(string appCode) =>
            new HereInitializerService(new HereConfiguration("app-id", appCode, "licence-key", new HerePosition(48.8566, 2.3522)));

        [Fact]
        public async Task Initialize_IsRefusedByTheLicenceCheck()
        {
            HereInitializerService service = Service("app-code");

            Assert.False(service.Initialize());

            Assert.True(service.HasError);
            Assert.Equal(NMAApplicationContextError.InvalidCredentials, service.Error);
            Assert.False(await service.WaitInitialize());
        }

        [Fact]
        public void Initialize_WithABlankAppCode_ReportsTheMissingCredential()
        {
            HereInitializerService service = Service("");

            Assert.False(service.Initialize());
            // An empty app code is reported as a missing credential rather than as invalid
            // credentials.
            Assert.Equal(NMAApplicationContextError.MissingAppCredential, service.Error);
        }

        [Fact]
        public async Task WaitInitialize_BeforeInitialize_Throws()
        {
            HereInitializerService service = Service("app-code");

            await Assert.ThrowsAsync<InvalidOperationException>(() => service.WaitInitialize());
            // The location service's WaitForInitialization goes through the same initializer, so
            // before Initialize it throws the same InvalidOperationException.
            await Assert.ThrowsAsync<InvalidOperationException>(() => new HereLocationService(service).WaitForInitialization());
        }
    }
}
