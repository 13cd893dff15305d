namespace BririTra
{
    public static class OnlineForm
    {
        /// <summary>
        /// Address of the help page; {0} is the language code.
        /// </summary>
        public const string BRAVERIA_HELP_URL = "https://help.example/{0}/";
    }
}
