namespace BririTra
{
    public static class FrmMessage
    {
        /// <summary>
        /// The localised text stored under the key "PublicText" followed by the number.
        /// </summary>
        public static string GetPublicText(int number)
        {
            return Controller.GetText("PublicText" + number);
        }
    }
}
