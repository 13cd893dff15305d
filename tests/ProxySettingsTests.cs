/*
 * Drives the FrmCredentials dialog through UserAtScreen steps and checks how proxy settings are
 * saved, read back from the registry and turned into the static Controller fields. Each test first
 * sets Controller or registry values. It then either shows the dialog or calls
 * GetProxySettingsFromRegistry, and asserts on fields, dialog contents or recorded message texts.
 * This state is static and shared, so the assembly runs tests one at a time.
 */
using System;
using System.Windows.Forms;
using Xunit;
using static BririTra.Tests.UserAtScreen;

namespace BririTra.Tests
{
    /// <summary>
    /// The proxy settings: the dialog, and the registry that keeps them for the next start.
    /// </summary>
    public class ProxySettingsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the English texts that the expected
        /// messages use are reloaded before every test.
        /// </summary>
        public ProxySettingsTests()
        {
            TestMachine.LoadEnglishTexts();
        }

        [Fact]
        public void OkSavesWhatIsOnScreenAndTheNextStartShowsItAgain()
        {
            // Values of this run only, so that settings an earlier run saved cannot pass for them.
            string port = new Random().Next(32768, 65536).ToString();
            string user = "proxy-user-" + Guid.NewGuid().ToString("N");
            // The password embeds the port, so it is also new for each run.
            string password = "proxy-secret-" + port;
            // Blanks the in-memory settings so the first dialog does not open on values another
            // test left behind.
            Controller.SetProxyData(false, "", 0, false, "", "");
            using (new UserAtScreen(d =>
            {
                Find<CheckBox>(d, "cbUseProxy").Checked = true;
                // The spaces around the server name are expected to be trimmed, as the assertion
                // below shows.
                Find<TextBox>(d, "tbServer").Text = " 127.0.0.1 ";
                Find<TextBox>(d, "tbPort").Text = port;
                Find<CheckBox>(d, "cbUseCredentials").Checked = true;
                Find<TextBox>(d, "tbUser").Text = user;
                Find<TextBox>(d, "tbPassword").Text = password;
                Find<Button>(d, "btnOK").PerformClick();
            }))
                new FrmCredentials().ShowDialog();

            // Blanking the settings again and then reading the registry, as a next start would,
            // means the second dialog can only show what the OK click saved.
            Controller.SetProxyData(false, "", 0, false, "", "");
            Controller.GetProxySettingsFromRegistry(true);
            string shown = null;
            using (new UserAtScreen(d =>
            {
                shown = string.Join("|", Find<CheckBox>(d, "cbUseProxy").Checked, Find<TextBox>(d, "tbServer").Text, Find<TextBox>(d, "tbPort").Text,
                    Find<CheckBox>(d, "cbUseCredentials").Checked, Find<TextBox>(d, "tbUser").Text, Find<TextBox>(d, "tbPassword").Text);
                d.Close();
            }))
                new FrmCredentials().ShowDialog();

            Assert.Equal("True|127.0.0.1|" + port + "|True|" + user + "|" + password, shown);
            // The stored password value must not contain the plain text.
            Assert.DoesNotContain(password, ControllerRegistry.GetRegistryValue(true, ControllerRegistry.REG_KEY_Password).ToString());
        }

        [Fact]
        public void APasswordSavedWithOnlyAChecksumIsStillRead()
        {
            ControllerRegistry.SetRegistryValue(ControllerRegistry.REG_KEY_Password, System.IO.File.ReadAllText(TestMachine.Data("checksummed-password.txt")));

            Controller.GetProxySettingsFromRegistry(true);

            Assert.Equal("proxy-secret", Controller.PROXY_PASSWORD);
        }

        [Fact]
        public void TestSaysWhetherTheServiceAnsweredThroughWhatIsOnScreen()
        {
            Controller.SetProxyData(false, "", 0, false, "", "");
            UserAtScreen user;
            // Steps run one per timer tick, and only after the previous step has returned. The
            // second step therefore waits until the message box from the first test click has been
            // read and closed.
            using (user = new UserAtScreen(d =>
            {
                Find<CheckBox>(d, "cbUseProxy").Checked = true;
                Find<TextBox>(d, "tbServer").Text = "127.0.0.1";
                Find<TextBox>(d, "tbPort").Text = TestMachine.StandInPort.ToString();
                Find<Button>(d, "btnTestConnection").PerformClick();
            }, d =>
            {
                Find<TextBox>(d, "tbPort").Text = TestMachine.ClosedPort.ToString();
                Find<Button>(d, "btnTestConnection").PerformClick();
            }, d => d.Close()))
                new FrmCredentials().ShowDialog();

            // The failed test is expected to show two message boxes, and the missing space after
            // the colon is part of the expected text.
            Assert.Equal(new[]
            {
                "The license server answered.",
                "The license server could not be reached:the connection test failed.",
                "Check the proxy settings and try again."
            }, user.Messages);
        }

        [Theory]
        [InlineData("False", false)]
        [InlineData("1", true)]
        [InlineData("yes", false)]
        public void ProxyModeIsOnForTrueOrOneOnly(string stored, bool useProxy)
        {
            ControllerRegistry.SetRegistryValue(ControllerRegistry.REG_KEY_ProxyEnabled, stored);
            // Starting from the opposite value shows that the read really wrote the flag.
            Controller.USE_PROXY = !useProxy;

            Controller.GetProxySettingsFromRegistry(true);

            Assert.Equal(useProxy, Controller.USE_PROXY);
        }

        [Fact]
        public void AStoredUserNameDecidesTheCredentialsFlagAndABadPortReadsZero()
        {
            ControllerRegistry.SetRegistryValue(ControllerRegistry.REG_KEY_UseCredentials, true);
            // A blank user name is expected to turn credentials off, even though the credentials
            // flag is stored as true.
            ControllerRegistry.SetRegistryValue(ControllerRegistry.REG_KEY_UserName, " ");
            ControllerRegistry.SetRegistryValue(ControllerRegistry.REG_KEY_ProxyPort, "no port");

            Controller.GetProxySettingsFromRegistry(true);

            Assert.False(Controller.USE_CREDENTIALS);
            Assert.Equal(0, Controller.PROXY_PORT);
        }
    }
}
