namespace BririTra
{
    /// <summary>
    /// Keys of the proxy settings dialog's button texts; each key is its own name.
    /// </summary>
    public static class ButtonsControls
    {
        public const string BtnTestConnection = "BtnTestConnection";
        public const string BtnOK = "BtnOK";
    }
}
