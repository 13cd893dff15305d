namespace BririTra.SharedCode.Licensing
{
    public static class Constants
    {
        /// <summary>
        /// Claim types of the web token.
        /// </summary>
        public static class BIMcollabJwtTokenClaims
        {
            public const string ID = "id";
            public const string EMAIL = "email";
        }
    }
}
