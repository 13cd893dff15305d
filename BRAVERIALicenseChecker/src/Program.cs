using System;
using System.Windows.Forms;
using BririTra;

namespace BRAVERIALicenseChecker
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // SetCompatibleTextRenderingDefault throws once a window exists, so these calls must
            // stay ahead of anything that may create a form.
#if NETCOREAPP
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Set Exit Code
            Environment.ExitCode = (int)StartLicenseActivation(args);
        }

        /// <summary>
        /// Returns Error only when args is empty. Any non-empty args build a ProductActivation,
        /// even if no flag matched, in which case token, version and languageCode all stay null.
        /// </summary>
        private static ActivationExitCode StartLicenseActivation(string[] args)
        {
            string token = null;
            string version = null;
            string languageCode = null;
            ProductActivation activation = null;

            if (args.Length > 0)
            {
                var tokenArgFlag = "t=";
                var versionArgFlag = "v=";
                var languageCodeArgFlag = "lc=";

                // Flags match by case-sensitive prefix and unknown args are ignored. A repeated
                // flag keeps the last value, so "v=1 v=2" leaves version as "2".
                foreach (string arg in args)
                {
                    if (arg.StartsWith(tokenArgFlag))
                    {
                        // Get Token Value
                        token = arg.Substring(tokenArgFlag.Length);
                    }
                    else if (arg.StartsWith(versionArgFlag))
                    {
                        // Get Version Value
                        version = arg.Substring(versionArgFlag.Length);
                    }
                    else if (arg.StartsWith(languageCodeArgFlag))
                    {
                        // Get Language Code Value
                        languageCode = arg.Substring(languageCodeArgFlag.Length);
                    }
                }

                // Initialize Activation Object
                activation = new ProductActivation(token, version, languageCode);
            }

            // Use Error Exit Code if no args
            if (activation == null)
                return ActivationExitCode.Error;

            // Return activation result
            return activation.ExitCode;
        }
    }
}
