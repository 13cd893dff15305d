/*
 * Calls ControllerServiceCall with the proxy pointed at the licence service port or at closed
 * local port 1. It checks the return values along with Controller.LICENSE_STATUS_CODE and
 * Controller.STATUS_MESSAGE. It also checks which subdomain EnvironmentConfigFileController
 * reports depending on whether a marker file exists.
 */
using System;
using System.IO;
using Xunit;

namespace BririTra.Tests
{
    /// <summary>
    /// The licence service calls, made through the proxy setting: the stand-in's port, or a closed
    /// local port for a service that cannot be reached.
    /// </summary>
    public class ServiceCallTests
    {
        /// <summary>
        /// The status message and texts are static, so each test starts with English texts and no
        /// message left over from another test.
        /// </summary>
        public ServiceCallTests()
        {
            TestMachine.LoadEnglishTexts();
            Controller.STATUS_MESSAGE = null;
        }

        private static ModelLicenseOnServer Request(string licenseKey)
        {
            // Each request carries this machine's name, the current time in ticks, and fixed
            // token, version and language values.
            return new ModelLicenseOnServer { LicenseKey = licenseKey, MachineName = Controller.GetMachineName(), ClientCurrentDate = DateTime.Now.Ticks.ToString(), CurrentToken = "T1", CurrentVersion = "2.0", CurrentLanguageCode = "en" };
        }

        [Fact]
        public void TestConnectionAnswersZeroThroughTheServiceAndOneWhenItCannotBeReached()
        {
            Controller.SetProxyData(true, "127.0.0.1", TestMachine.StandInPort, false, "", "");
            Assert.Equal(0, new ControllerServiceCall().TestConnection());

            Controller.SetProxyData(true, "127.0.0.1", TestMachine.ClosedPort, false, "", "");
            // With the proxy on local port 1, where the test expects no listener, the service
            // cannot be reached and the call answers 1.
            Assert.Equal(1, new ControllerServiceCall().TestConnection());
        }

        [Fact]
        public void ActivationWithAnUnknownKeyIsRefusedAsAnInvalidKey()
        {
            Controller.SetProxyData(true, "127.0.0.1", TestMachine.StandInPort, false, "", "");

            Assert.Null(new ControllerServiceCall().ActivateLicenseOnMachineLevel(Request("UNKNOWN-KEY")));
            Assert.Equal(4, Controller.LICENSE_STATUS_CODE);
            Assert.Equal("The license key on this computer is not valid.", Controller.STATUS_MESSAGE);
        }

        [Fact]
        public void ActivationWithoutAKeyAsksNothingAndAnUnreachableServiceGives49()
        {
            Controller.SetProxyData(true, "127.0.0.1", TestMachine.ClosedPort, false, "", "");

            Assert.Null(new ControllerServiceCall().ActivateLicenseOnMachineLevel(Request("")));
            // An empty key gives -1 rather than the 49 of an unreachable service, which shows that
            // no call was attempted.
            Assert.Equal(-1, Controller.LICENSE_STATUS_CODE);

            Assert.Null(new ControllerServiceCall().ActivateLicenseOnMachineLevel(Request("SOME-KEY")));
            Assert.Equal(49, Controller.LICENSE_STATUS_CODE);
        }

        [Fact]
        public void SubDomainIsProductionUnlessAMarkerFileNamesAnEnvironment()
        {
            // The configuration path is a format string whose placeholder takes the environment
            // name.
            string marker = string.Format(EnvironmentConfigFileController.ConfigurationFilePath(), "acceptance");
            Directory.CreateDirectory(Path.GetDirectoryName(marker));
            // Removing a marker left by an earlier run makes the first answer production.
            File.Delete(marker);
            Assert.Equal("production", EnvironmentConfigFileController.GetSubDomain());

            File.WriteAllText(marker, "");
            try
            {
                Assert.Equal("acceptance", EnvironmentConfigFileController.GetSubDomain());
            }
            finally
            {
                // Deleting the marker in finally lets later runs and tests see production again.
                File.Delete(marker);
            }
        }
    }
}
