/*
 * Registry key name parts for the product's settings. The two full key paths are not built from
 * these parts but are read from numbered string entries.
 */
namespace BririTra
{
    public struct UserLvlConstants
    {
        public const string REG_KEYNAME_ROOT = "Software";
        public const string REG_KEYNAME_MANUFACTURER = "Privivex";
        public const string REG_KEYNAME_PRODUCT_OLD_LOCATION = "BRAVERIA Manager";
        public const string REG_KEYNAME_PRODUCT = "BIMcollab";
        public static string REG_KEYNAME_FULL_OLD_LOCATION
        {
            get
            {
                return (string)LookupValue(1212);
            }
        }
        public static string REG_KEYNAME_FULL
        {
            get
            {
                return (string)LookupValue(1268);
            }
        }

        /// <summary>
        /// Callers cast the result to string, so an entry that is not a string would throw at the
        /// cast.
        /// </summary>
        internal static object LookupValue(int index)
        {
            return ResourceLookup.StringResources.GetString(index);
        }
    }
}
