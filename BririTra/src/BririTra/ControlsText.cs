/*
 * Keys for the texts of the proxy settings dialog's window, groups, check boxes and labels,
 * including the results of its connection test.
 */
namespace BririTra
{
    /// <summary>
    /// Keys of the proxy settings dialog's texts; each key is its own name.
    /// </summary>
    public static class ControlsText
    {
        /// <summary>
        /// A value is used as written, so changing its spelling or case changes which text it
        /// finds, while renaming the constant alone keeps the key.
        /// </summary>
        public const string FrmCredentials = "FrmCredentials";
        public const string gbProxyServer = "gbProxyServer";
        public const string gbProxyCredentials = "gbProxyCredentials";
        public const string cbUseProxy = "cbUseProxy";
        public const string cbUseCredentials = "cbUseCredentials";
        public const string lblServer = "lblServer";
        public const string lblPort = "lblPort";
        public const string lblUser = "lblUser";
        public const string lblPassword = "lblPassword";
        public const string lblMessageServer = "lblMessageServer";
        public const string lblMessageCredentials = "lblMessageCredentials";
        public const string lblMessageTestCredentials = "lblMessageTestCredentials";
        public const string lblMessageTestCredentialsSuccessful = "lblMessageTestCredentialsSuccessful";
        public const string lblMessageTestCredentialsFailed = "lblMessageTestCredentialsFailed";
        public const string lblMessageTestCredentialsCheckSettings = "lblMessageTestCredentialsCheckSettings";
    }
}
