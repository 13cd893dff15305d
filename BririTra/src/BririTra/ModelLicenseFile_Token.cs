using System;

namespace BririTra
{
    /// <summary>
    /// Class of model license file token.
    /// </summary>

    public class ModelLicenseFile_Token
    {
        public string Token;
        public string Version;
        public string LanguageCode;
        public string ActivationEndDateTicks;
        public DateTime ActivationEndDate;
    }
}
