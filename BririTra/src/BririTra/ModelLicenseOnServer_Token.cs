using System;

namespace BririTra
{
    /// <summary>
    /// Class of model license on server token.
    /// </summary>

    public class ModelLicenseOnServer_Token
    {
        public string Token;
        public string Version;
        public string LanguageCode;
        public string ActivationEndDateTicks;
    }
}
