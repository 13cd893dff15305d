/*
 * Holds one license record as plain public string fields, used both for values sent to the license
 * service and for values decoded from its reply, with Tokens holding the decoded token list. The
 * members stay public fields because ControllerServiceCall passes them by ref.
 */
using System.Collections.Generic;

namespace BririTra
{
    /// <summary>
    /// Class of model license on server.
    /// </summary>

    public class ModelLicenseOnServer
    {
        public string LicenseKey;
        public string MachineName;
        public string ActivationStartDate;
        public string ActivationEndDate;
        public string LastActivationDate;
        public string BRAVERIAManagerVersion;
        public string SupportedPlatforms;
        public string LicenseType;
        public string IsActive;

        public string CustomField01;
        public string CustomField02;
        public string CustomField03;
        public string CustomField04;
        public string CustomField05;
        public string CustomField06;
        public string CustomField07;
        public string CustomField08;
        public string CustomField09;
        public string CustomField10;

        /// <summary>
        /// Filled only after a successful activation reply; stays null on encoded copies and on
        /// failed decodes.
        /// </summary>
        public List<ModelLicenseOnServer_Token> Tokens;

        public string CurrentToken;
        public string CurrentVersion;
        public string CurrentLanguageCode;
        public string UserEmail;

        public string ClientCurrentDate;
    }
}
