/*
 * Stores the token, version and language in Controller's shared fields, loads the texts and the
 * proxy settings, and decides the exit code, all inside the constructor. The check tries the local
 * key file, then a web token, then the licence service, and stops at the first one that passes. A
 * not-activated result opens the licence information dialog before the constructor returns.
 */
using System;
using System.IO;
using System.Linq;
using BimCollabLicensing;

namespace BririTra
{
    /// <summary>
    /// Checks the licence of a product's token and version, and tells the user why when it is not
    /// activated.
    /// </summary>
    public class ProductActivation
    {
        public ActivationExitCode ExitCode { get; private set; }

        public ProductActivation(string token, string version, string languageCode)
        {
            // These are set first because both the text loading and IsActivated read them.
            Controller.CURRENT_TOKEN = token;
            Controller.CURRENT_VERSION = version;
            Controller.CURRENT_LANGUAGE_CODE = string.IsNullOrEmpty(languageCode) ? Controller.DEFAULT_LANGUAGE_CODE : languageCode;

            string languageFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "languages");
            // For the code "de" this loads languages/de.txt from the program folder and also
            // passes the default language's file.
            PRIVIVEX.Localization.LoadText(
                Path.Combine(languageFolder, Controller.CURRENT_LANGUAGE_CODE + ".txt"),
                Path.Combine(languageFolder, Controller.DEFAULT_LANGUAGE_CODE + ".txt"));
            // The proxy settings are read before the check so that the service call can go through
            // the saved proxy.
            Controller.GetProxySettingsFromRegistry(true);

            ExitCode = IsActivated() ? ActivationExitCode.Activated : ActivationExitCode.NotActivated;
            if (ExitCode == ActivationExitCode.NotActivated)
                new FrmLicenseInfo().ShowDialog();
        }

        private bool IsActivated()
        {
            // The key file passes only if it is unexpired, made for this machine, and lists the
            // current token and version with an end date of today or later.
            ModelLicenseFile license = LicenseService.ReadOnPremiseLicense();
            if (!LicenseService.IsLicenseExpired(license) && LicenseService.IsMachineNameMatch(license) && license.Tokens != null &&
                license.Tokens.Any(t => t.Token == Controller.CURRENT_TOKEN && t.Version == Controller.CURRENT_VERSION && t.ActivationEndDate >= DateTime.Today))
                return true;

            // A valid, unexpired web token is enough on its own.
            SharedCode.Licensing.BIMcollabWebToken webToken = LicenseService.ReadWebTokenLicense();
            if (webToken != null && webToken.IsValid && !webToken.IsExpired)
                return true;

            // Without a key there is nothing to ask the service about.
            if (license == null || string.IsNullOrEmpty(license.LicenseKey))
                return false;

            ModelLicenseOnServer request = new ModelLicenseOnServer();
            request.LicenseKey = license.LicenseKey;
            request.MachineName = Controller.GetMachineName();
            request.ClientCurrentDate = DateTime.Now.Ticks.ToString();
            request.CurrentToken = Controller.CURRENT_TOKEN;
            request.CurrentVersion = Controller.CURRENT_VERSION;
            request.CurrentLanguageCode = Controller.CURRENT_LANGUAGE_CODE;
            // Any non-null answer counts as activated.
            if (new ControllerServiceCall().ActivateLicenseOnMachineLevel(request) != null)
                return true;

            // The service could not be reached: the user may set a proxy for the next start.
            if (Controller.LICENSE_STATUS_CODE == 49)
                new FrmCredentials().ShowDialog();
            return false;
        }
    }
}
