/*
 * Runs the licence check the way the program does. Each test sets the key files and the proxy
 * through TestMachine, lets UserAtScreen answer the modal dialogs as they open, and then checks
 * the exit code and Controller's shared status fields. Because those fields are static, their
 * values outlive each test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using PRIVIVEX;
using Xunit;
using static BririTra.Tests.UserAtScreen;

namespace BririTra.Tests
{
    /// <summary>
    /// The licence check as the program starts it, and the licence information dialog it ends in.
    /// </summary>
    public class ActivationTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this clears the texts and status fields
        /// that an earlier test's check left behind.
        /// </summary>
        public ActivationTests()
        {
            Localization.ClearText();
            Controller.STATUS_MESSAGE = null;
            Controller.LICENSE_STATUS_CODE = 0;
        }

        [Fact]
        public void CheckerWithoutArgumentsExitsWithError()
        {
            // Starts the checker under Mono with no arguments; it must exit with Error within
            // sixty seconds.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BRAVERIALicenseChecker.exe");
            using (Process checker = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
            {
                Assert.True(checker.WaitForExit(60000));
                Assert.Equal((int)ActivationExitCode.Error, checker.ExitCode);
            }
        }

        [Fact]
        public void WithoutLicenceTheInformationDialogTellsSoAndCloseEndsNotActivated()
        {
            TestMachine.LicenseFiles(null);
            string texts = null;
            ProductActivation activation;
            // The handler reads the texts and then clicks Close; without it the modal dialog would
            // block the constructor.
            using (new UserAtScreen(d =>
            {
                texts = string.Join("|", d.Text, Find<Label>(d, "lblMessage").Text, Find<Button>(d, "btnHelp").Text, Find<Button>(d, "btnClose").Text);
                Find<Button>(d, "btnClose").PerformClick();
            }))
                activation = new ProductActivation("T1", "2.0", "en");

            Assert.Equal(ActivationExitCode.NotActivated, activation.ExitCode);
            Assert.Equal("License information|No valid license for this product was found on this computer. Press Help to learn how to activate it.|Help|Close", texts);
            Assert.Equal(5, Controller.APPLICATION_STATUS_CODE);
        }

        [Fact]
        public void ExpiredKeyFileAsksTheServiceAndTheDialogShowsItsRefusal()
        {
            // With the proxy on StandInPort the service is reached and refuses the key, so no
            // proxy dialog opens and one handler is enough.
            TestMachine.LicenseFiles("expired-other-machine.key");
            TestMachine.SaveProxy(TestMachine.StandInPort);
            string message = null;
            ProductActivation activation;
            try
            {
                using (new UserAtScreen(d =>
                {
                    message = Find<Label>(d, "lblMessage").Text;
                    d.Close();
                }))
                    activation = new ProductActivation("T1", "2.0", null);
            }
            finally
            {
                // Removes the key file even if the check throws, so later tests start without one.
                TestMachine.LicenseFiles(null);
            }

            Assert.Equal(ActivationExitCode.NotActivated, activation.ExitCode);
            Assert.Equal(4, Controller.LICENSE_STATUS_CODE);
            Assert.Equal("The license key on this computer is not valid.", message);
        }

        [Fact]
        public void UnreachableServiceOpensTheProxyDialogBeforeTheInformationDialog()
        {
            TestMachine.LicenseFiles("expired-other-machine.key");
            // A closed proxy port leaves the service unreachable, so the code becomes 49 and the
            // proxy dialog opens first.
            TestMachine.SaveProxy(TestMachine.ClosedPort);
            string dialogs = "";
            ProductActivation activation;
            try
            {
                // Each handler records the type name of the dialog it closes.
                using (new UserAtScreen(d => { dialogs += d.GetType().Name + " "; d.Close(); }, d => { dialogs += d.GetType().Name; d.Close(); }))
                    activation = new ProductActivation("T1", "2.0", "en");
            }
            finally
            {
                TestMachine.LicenseFiles(null);
            }

            Assert.Equal(ActivationExitCode.NotActivated, activation.ExitCode);
            Assert.Equal(49, Controller.LICENSE_STATUS_CODE);
            Assert.Equal("FrmCredentials FrmLicenseInfo", dialogs);
        }
    }
}
