/*
 * Plain data holder for a license file's contents: license key, machine and user identity, an
 * activation window, license type, version, platforms, ten custom fields, email and a token list.
 * It has no methods, and all fields are public.
 */
using System;
using System.Collections.Generic;

namespace BririTra
{
    public class ModelLicenseFile
    {
        #region properties

        public string LicenseKey;
        public string MachineName;
        public string UserName;
        /// <summary>
        /// Each activation date is held as ticks text, DateTime and display text, and this class
        /// does not keep the three in agreement.
        /// </summary>
        public string ActivationStartDateTicks;
        public DateTime ActivationStartDate;
        public string ActivationStartDateString;
        public string ActivationEndDateTicks;
        public DateTime ActivationEndDate;
        public string ActivationEndDateString;
        public string LicenseType;
        public string BRAVERIAManagerVersion;
        public string SupportedPlatforms;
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
        public string UserEmail;
        /// <summary>
        /// Starts as null, since no constructor creates the list.
        /// </summary>
        public List<ModelLicenseFile_Token> Tokens;

        #endregion
    }
}
