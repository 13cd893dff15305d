using Microsoft.Win32;
using System;
using System.Security.Cryptography.X509Certificates;

namespace BririTra
{
    /// <summary>
    /// Utility-class to manage the BririTra settings in the registry
    /// </summary>
    public static class ControllerRegistry
    {
        #region CONSTANTS

        /// <summary>
        /// The name of the SETTING-constant 'USE PROXY'.
        /// </summary>
        public const string REG_KEY_ProxyEnabled = "ProxyEnabled";
        /// <summary>
        /// The name of the MACHINE-constant 'USE PROXY'. Deprecated, kept for backwards compatibility.
        /// </summary>
        public const string REG_KEY_UseProxy = "UseProxy";
        /// <summary>
        /// The name of the SETTING/MACHINE-constant 'PROXY SERVER'.
        /// </summary>
        public const string REG_KEY_ProxyServer = "ProxyServer";
        /// <summary>
        /// The name of the SETTING/MACHINE-constant 'PROXY PORT'.
        /// </summary>
        public const string REG_KEY_ProxyPort = "ProxyPort";
        /// <summary>
        /// The name of the SETTING/MACHINE-constant 'USE CREDENTIALS'.
        /// </summary>
        public const string REG_KEY_UseCredentials = "UseCredentials";
        /// <summary>
        /// The name of the SETTING-constant 'USER NAME'.
        /// </summary>
        public const string REG_KEY_UserName = "ProxyUserName";
        /// <summary>
        /// The name of the SETTING-constant 'PASSWORD'.
        /// </summary>
        public const string REG_KEY_Password = "ProxyPassword";
        /// <summary>
        /// The name of the USER-constant 'CURRENT USER EMAIL'.
        /// </summary>
        public const string REG_KEY_CurrentUserEmail = "UserEmail";

        /// <summary>
        /// Opens the given sub key for writing, or creates it when it doesn't exist yet.
        /// </summary>
        /// <param name="baseKey"></param>
        /// <param name="subKey"></param>
        /// <returns></returns>
        private static RegistryKey OpenOrCreateSubKey(RegistryKey baseKey, string subKey)
        {
            // Opens with write access so the caller can set values on the returned key; a
            // read-only handle would throw on SetValue.
            RegistryKey regKey = baseKey.OpenSubKey(subKey, true);

            // CreateSubKey is only reached when the key is missing, so an existing key is reused
            // rather than re-created.
            if (regKey == null)
                regKey = baseKey.CreateSubKey(subKey);

            return regKey;
        }

        /// <summary>
        /// Method SET registry value on the local machine and for the current user.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void SetRegistryValue(string key, object value)
        {
            // The machine-level write passes false for the user fallback, so a failure here (e.g.
            // no admin rights) is swallowed and the user-level write below still runs.
            SetRegistryValue(true, key, value, false, false);      // set on local machine too
            // The user-level write always goes to the old user location, because the last argument
            // is false.
            SetRegistryValue(false, key, value, true, false);
        }
        /// <summary>
        /// Method SET registry value for the current user only.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="useCurrentUserNewLocation"> write to the new user location instead of the old one </param>
        public static void SetRegistryValue(string key, object value, bool useCurrentUserNewLocation = false)
        {
            SetRegistryValue(false, key, value, false, useCurrentUserNewLocation);      // set on current user
        }


        /// <summary>
        /// Returns true only when a write succeeded. A failed machine-level write is retried once
        /// at user level when onExceptionWriteInCurrentUser is set.
        /// </summary>
        public static bool SetRegistryValue(bool onLocalMachine, string key, object value, bool onExceptionWriteInCurrentUser = true, bool useCurrentUserNewLocation = false)
        {
            bool valueWritten = false;

            try
            {
                RegistryKey root = onLocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
                // The value goes on the same key that GetRegistryValue opens.
                string subKey = onLocalMachine ? MachineLvlConstants.REG_KEYNAME_FULL : useCurrentUserNewLocation ? UserLvlConstants.REG_KEYNAME_FULL : UserLvlConstants.REG_KEYNAME_FULL_OLD_LOCATION;
                using (RegistryKey regKey = OpenOrCreateSubKey(root, subKey))
                    regKey.SetValue(key, value);

                valueWritten = true;
            }
            catch (Exception)
            {
                // The fallback recursion calls with onLocalMachine false, so it can recurse at
                // most once.
                if (onLocalMachine & onExceptionWriteInCurrentUser)
                {
                    // useCurrentUserNewLocation is not passed on, so the fallback write always
                    // goes to the old user location.
                    valueWritten = SetRegistryValue(!onLocalMachine, key, value, true);
                }
                else
                {
                    valueWritten = false;
                }
            }

            return valueWritten;
        }




        /// <summary>
        /// Method GET value from registry, falling back to the current user when the local machine has no value
        /// </summary>
        /// <param name="onLocalMachine"></param>
        /// <param name="key"></param>
        /// <param name="useCurrentUserNewLocation"></param>
        /// <returns></returns>
        public static object GetRegistryValue(bool onLocalMachine, string key, bool useCurrentUserNewLocation = false)
        {
            // Stays null when the key or value is missing and no fallback finds it, so callers
            // must handle null.
            object regVal = default;

            RegistryKey baseKey = null;
            string subkey = null;

            try
            {
                if (onLocalMachine)
                {
                    subkey = MachineLvlConstants.REG_KEYNAME_FULL;

                    baseKey = Registry.LocalMachine.OpenSubKey(subkey);
                }
                else
                {
                    if (useCurrentUserNewLocation)
                    {
                        subkey = UserLvlConstants.REG_KEYNAME_FULL;
                    }
                    else
                    {
                        subkey = UserLvlConstants.REG_KEYNAME_FULL_OLD_LOCATION;
                    }

                    baseKey = Registry.CurrentUser.OpenSubKey(subkey);
                }

                if (baseKey != null)
                {
                    regVal = baseKey.GetValue(key);
                }

                // A value missing at machine level is looked up at user level. That lookup uses
                // the default old user location, whatever useCurrentUserNewLocation was.
                if (regVal == null & onLocalMachine)
                    regVal = GetRegistryValue(!onLocalMachine, key);
            }
            catch (Exception)
            {
                // Any exception while reading machine level, such as access denied, falls back to
                // user level in the same way as a missing value.
                if (onLocalMachine)     // WAS MACHINE-LVL
                    regVal = GetRegistryValue(!onLocalMachine, key);
                else                    // WAS USER-LVL
                    regVal = null;
            }
            finally
            {
                baseKey?.Close();
            }

            return regVal;
        }

        /// <summary>
        /// Unlike the getter, this defaults to the new user location.
        /// </summary>
        public static bool DeleteRegistryValue(bool onLocalMachine, string key, bool useCurrentUserNewLocation = true)
        {
            RegistryKey regKey = null;

            bool key_deleted = false;
            try
            {
                if (onLocalMachine)
                {
                    RegistryKey baseKey = Microsoft.Win32.Registry.LocalMachine;
                    string subkey = MachineLvlConstants.REG_KEYNAME_FULL;

                    regKey = baseKey.OpenSubKey(subkey, true);
                }
                else    // if !onLocalMachine
                {
                    RegistryKey baseKey = Microsoft.Win32.Registry.CurrentUser;
                    string subkey = null;
                    if (useCurrentUserNewLocation)
                    {
                        subkey = UserLvlConstants.REG_KEYNAME_FULL;
                    }
                    else
                    {
                        subkey = UserLvlConstants.REG_KEYNAME_FULL_OLD_LOCATION;
                    }

                    regKey = baseKey.OpenSubKey(subkey, true);
                }

                // A missing key still counts as deleted. DeleteValue throws when the value itself
                // is missing, which returns false.
                if (regKey != null)
                    regKey.DeleteValue(key);

                // Reached only when no exception was thrown, so true also covers the case where
                // the key did not exist.
                key_deleted = true;
            }
            catch (Exception)
            {
                key_deleted = false;
            }
            finally
            {
                regKey?.Close();
            }

            return key_deleted;
        }

        #endregion
    }
}
