using BririTra.SharedCode.Licensing;

namespace TokenIssuing
{
    /// <summary>
    /// Reads an encoded web token; text that is no token throws.
    /// </summary>
    public class BimCollabTokenHandler
    {
        public BIMcollabWebToken ReadWebToken(string encodedToken)
        {
            return new BIMcollabWebToken(encodedToken);
        }
    }
}
