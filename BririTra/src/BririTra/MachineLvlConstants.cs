/*
 * Holds registry key name constants, and one further key name that is read at run time from a
 * shared string resource table instead of being written here as a literal.
 */
using System.Management;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Win32;

namespace BririTra
{
    public struct MachineLvlConstants
    {
        public const string REG_KEYNAME_ROOT = "SOFTWARE";
        public const string REG_KEYNAME_MANUFACTURER = "PRIVIVEX";
        public const string REG_KEYNAME_PRODUCT = "BIMcollab";
        public static string REG_KEYNAME_FULL
        {
            get
            {
                // Nothing is cached, so every read repeats the lookup.
                return (string)LookupValue(1160);
            }
        }

        /// <summary>
        /// Returns object, so callers must cast.
        /// </summary>
        internal static object LookupValue(int index)
        {
            return ResourceLookup.StringResources.GetString(index);
        }
    }
}
