using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BimCollabLicensing;
using BririTra;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BririTra.Tests
{
    /// <summary>
    /// Acts as the user in front of the dialogs that the code under test opens: on each timer tick
    /// it reads and closes an open message box, else it takes the next step on the open dialog.
    /// </summary>
    internal sealed class UserAtScreen : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 300 };
        private readonly Queue<Action<Form>> steps;
        private bool busy;

        public readonly List<string> Messages = new List<string>();

        public UserAtScreen(params Action<Form>[] steps)
        {
            this.steps = new Queue<Action<Form>>(steps);
            timer.Tick += Tick;
            timer.Start();
        }

        private void Tick(object sender, EventArgs e)
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            if (box != null)
            {
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.Close();
                return;
            }
            Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
            if (busy || dialog == null)
                return;
            // A dialog the test has no step for is closed, so that a test fails rather than waits.
            if (steps.Count == 0)
            {
                dialog.Close();
                return;
            }
            // The step runs from the message queue, not inside this tick, so that the timer goes on
            // ticking while the step waits in a message box.
            Action<Form> step = steps.Dequeue();
            busy = true;
            dialog.BeginInvoke((Action)(() =>
            {
                try { step(dialog); }
                catch (Exception) { steps.Clear(); }
                finally { busy = false; }
            }));
        }

        public static T Find<T>(Form dialog, string name) where T : Control
        {
            return (T)dialog.Controls.Find(name, true).Single();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// The machine the tests run on: the licence service stand-in's port, the proxy settings and
    /// the licence files where the checker looks for them.
    /// </summary>
    internal static class TestMachine
    {
        public static int StandInPort => int.Parse(Environment.GetEnvironmentVariable("STANDIN_PORT"));

        public const int ClosedPort = 1;

        public static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        public static void LoadEnglishTexts()
        {
            string english = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "languages", "en.txt");
            PRIVIVEX.Localization.ClearText();
            PRIVIVEX.Localization.LoadText(english, english);
        }

        public static void SaveProxy(int port)
        {
            Controller.SetProxyData(true, "127.0.0.1", port, false, "", "");
            Controller.SaveProxySettingsToRegistry();
        }

        /// <summary>Puts the shipped key file where the checker reads it, or removes both licence files.</summary>
        public static void LicenseFiles(string keyFile)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LicenseService.GetOnPremiseKeyFilePath()));
            File.Delete(LicenseService.GetLicenseFilePath());
            File.Delete(LicenseService.GetOnPremiseKeyFilePath());
            if (keyFile != null)
                File.Copy(Data(keyFile), LicenseService.GetOnPremiseKeyFilePath());
        }
    }
}
