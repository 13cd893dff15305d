/*
 * Reads and writes license files kept in a shared folder under the machine-wide application data
 * directory. Each file holds checksummed hex text whose decoded payload is split into fields on
 * the DEL character (code 127). On-premise key files become a license model with fixed positional
 * fields, an optional email and optional token entries. Web-token files give a token parsed from
 * their first field; saving writes that token and an email back through the same encoding. Read
 * paths swallow errors and return null, save paths return false, and the expiry and machine checks
 * work on an already loaded model.
 */
using BririTra;
using BririTra.SharedCode.Licensing;
using Diagnostics;
using HexCodec;
using Microsoft.IdentityModel.JsonWebTokens;
using ResourceLookup;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using TokenIssuing;

namespace BimCollabLicensing
{
    internal class LicenseService
    {
        private const string SUBDIRECTORY_COMPANY = "Privivex";

        private const string SUBDIRECTORY_APPLICATION = "BIMcollab";

        private const string BC_ID_LICENSE_FILE_NAME = "BIMcollabID.lic";

        public const string ON_PREMISE_CLOSED_KEY_FILE_NAME = "BIMcollabOnPremiseClosed.key";

        private const char tokenSeparator = ';';

        private static char cSeparator;

        private const string paramToken = "t=";

        private const string paramVersion = "v=";

        private const string paramEndDate = "end=";

        private const string paramLanguageCode = "lc=";

        /// <summary>
        /// Sets the field separator to DEL (127), which both the decoder's split and the web-token
        /// writer's join depend on.
        /// </summary>
        static LicenseService()
        {
            cSeparator = Convert.ToChar(127);
        }

        /// <summary>
        /// Joins the shared data directory with a resource-supplied file name; the web-token
        /// license file lives here.
        /// </summary>
        public static string GetLicenseFilePath()
        {
            string directory = GetCommonDataDirectory();
            char directorySeparatorChar = Path.DirectorySeparatorChar;
            return directory + directorySeparatorChar.ToString() + LookupString(1320);
        }

        /// <summary>
        /// Same directory as GetLicenseFilePath but a different resource-supplied file name; the
        /// on-premise read and DeleteLicenseFile use this path.
        /// </summary>
        public static string GetOnPremiseKeyFilePath()
        {
            string directory = GetCommonDataDirectory();
            char directorySeparatorChar = Path.DirectorySeparatorChar;
            return directory + directorySeparatorChar.ToString() + LookupString(1354);
        }

        /// <summary>
        /// Builds the machine-wide application data folder plus two nested resource-supplied folder
        /// names; TrySaveWebTokenLicense creates it when it is missing.
        /// </summary>
        private static string GetCommonDataDirectory()
        {
            string[] parts = new string[5]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                Path.DirectorySeparatorChar.ToString(),
                LookupString(252),
                Path.DirectorySeparatorChar.ToString(),
                LookupString(1414)
            };
            return string.Concat(parts);
        }

        /// <summary>
        /// Returns null when the file is missing or decodes to an empty string, otherwise the
        /// decoded fields. The path must be a string or the cast throws.
        /// </summary>
        public static string[] DecodeLicenseFields(object path)
        {
            if (!File.Exists((string)path))
            {
                return null;
            }
            string text = "";
            byte[] bytes = File.ReadAllBytes((string)path);
            // Each byte is widened to one char, the inverse of the low-byte truncation in
            // WriteFileWithAttributes.
            for (int i = 0; i < bytes.Length; i++)
            {
                char value = (char)bytes[i];
                text = text + value.ToString();
            }
            string decoded = (string)HexChecksumCodec.ReadChecksummed(text);
            if (decoded == "")
            {
                return null;
            }
            return decoded.Split(new char[] { cSeparator });
        }

        /// <summary>
        /// An empty path means the default on-premise key file. Any failure, including a file with
        /// too few fields, is caught and yields null rather than a partial model.
        /// </summary>
        public static ModelLicenseFile ReadOnPremiseLicense(string path = "")
        {
            string text = GetOnPremiseKeyFilePath();
            ModelLicenseFile modelOnPremiseLicenseFile = null;
            try
            {
                // Eighteen positional fields are required (indices 0 to 17). With fewer, an index
                // throws and the outer catch returns null.
                string[] array = DecodeLicenseFields(path == "" ? text : path);
                if (array != null)
                {
                    modelOnPremiseLicenseFile = new ModelLicenseFile();
                    int num = 0;
                    modelOnPremiseLicenseFile.LicenseKey = array[num];
                    num++;
                    modelOnPremiseLicenseFile.MachineName = array[num];
                    num++;
                    modelOnPremiseLicenseFile.UserName = array[num];
                    num++;
                    modelOnPremiseLicenseFile.ActivationStartDateTicks = array[num];
                    num++;
                    // The start and end dates are parsed from their tick strings right away, so a
                    // bad tick value fails the whole read.
                    modelOnPremiseLicenseFile.ActivationStartDate = Controller.ConvertTicksToDatetime(modelOnPremiseLicenseFile.ActivationStartDateTicks);
                    modelOnPremiseLicenseFile.ActivationStartDateString = (string)Controller.ConvertDatetimeToString(modelOnPremiseLicenseFile.ActivationStartDate);
                    modelOnPremiseLicenseFile.ActivationEndDateTicks = array[num];
                    num++;
                    modelOnPremiseLicenseFile.ActivationEndDate = Controller.ConvertTicksToDatetime(modelOnPremiseLicenseFile.ActivationEndDateTicks);
                    modelOnPremiseLicenseFile.ActivationEndDateString = (string)Controller.ConvertDatetimeToString(modelOnPremiseLicenseFile.ActivationEndDate);
                    modelOnPremiseLicenseFile.LicenseType = array[num];
                    num++;
                    modelOnPremiseLicenseFile.BRAVERIAManagerVersion = array[num];
                    num++;
                    modelOnPremiseLicenseFile.SupportedPlatforms = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField01 = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField02 = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField03 = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField04 = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField05 = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField06 = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField07 = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField08 = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField09 = array[num];
                    num++;
                    modelOnPremiseLicenseFile.CustomField10 = array[num];
                    num++;
                    // Index 18, if present, is the email. Example: 20 fields give the email at 18
                    // and one token entry at 19.
                    if (array.Length > num)
                    {
                        modelOnPremiseLicenseFile.UserEmail = array[num];
                        num++;
                    }
                    // Tokens stays null, not an empty list, when there is nothing past the email.
                    if (array.Length > num)
                    {
                        modelOnPremiseLicenseFile.Tokens = new List<ModelLicenseFile_Token>();
                        // Each remaining field is one token entry of ';'-separated prefixed parts.
                        // Its own try/catch drops a malformed entry without losing the rest.
                        for (int i = num; i < array.Length; i++)
                        {
                            try
                            {
                                ModelLicenseFile_Token modelLicenseFile_Token = new ModelLicenseFile_Token();
                                string[] parts = array[i].Split(new char[1] { ';' });
                                if (parts == null)
                                {
                                    continue;
                                }
                                // Parts with no known prefix are ignored. A repeated prefix
                                // overwrites the earlier value.
                                foreach (string text2 in parts)
                                {
                                    if (text2.StartsWith(LookupString(1436)))
                                    {
                                        modelLicenseFile_Token.Token = text2.Substring(LookupString(1436).Length).Trim();
                                    }
                                    else if (text2.StartsWith(LookupString(1444)))
                                    {
                                        modelLicenseFile_Token.Version = text2.Substring(LookupString(1444).Length).Trim();
                                    }
                                    else if (text2.StartsWith(LookupString(1452)))
                                    {
                                        modelLicenseFile_Token.ActivationEndDateTicks = text2.Substring(LookupString(1452).Length).Trim();
                                        // Non-numeric ticks make Convert.ToInt64 throw, and the
                                        // inner catch discards only this entry.
                                        modelLicenseFile_Token.ActivationEndDate = new DateTime(Convert.ToInt64(modelLicenseFile_Token.ActivationEndDateTicks));
                                    }
                                    else if (text2.StartsWith(LookupString(1464)))
                                    {
                                        modelLicenseFile_Token.LanguageCode = text2.Substring(LookupString(1464).Length).Trim();
                                    }
                                }
                                // Entries missing the token, version or end ticks are skipped. The
                                // language code is optional.
                                if (string.IsNullOrEmpty(modelLicenseFile_Token.Token) || string.IsNullOrEmpty(modelLicenseFile_Token.Version) || string.IsNullOrEmpty(modelLicenseFile_Token.ActivationEndDateTicks))
                                {
                                    continue;
                                }
                                modelOnPremiseLicenseFile.Tokens.Add(modelLicenseFile_Token);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                modelOnPremiseLicenseFile = null;
            }
            return modelOnPremiseLicenseFile;
        }

        /// <summary>
        /// An empty path means the default web-token license file. A missing or empty file gives
        /// null and logs only the first entry; a decode or parse failure logs a separate entry.
        /// </summary>
        public static BIMcollabWebToken ReadWebTokenLicense(string path = "")
        {
            BIMcollabWebToken webToken = null;
            try
            {
                ErrorReport.WriteTimestampedEntry(LookupString(1474));
                string[] fields = DecodeLicenseFields(path == "" ? GetLicenseFilePath() : path);
                if (fields != null)
                {
                    // Only field 0 is parsed as the token. The email that SaveWebToken appends
                    // after the separator is not read here.
                    webToken = (BIMcollabWebToken)new BimCollabTokenHandler().ReadWebToken(fields[0]);
                    ErrorReport.WriteTimestampedEntry(LookupString(1586));
                }
            }
            catch (Exception)
            {
                webToken = null;
                ErrorReport.WriteTimestampedEntry(LookupString(1680));
            }
            return webToken;
        }

        /// <summary>
        /// Hex-encodes content with a checksum, then writes it as one byte per char.
        /// </summary>
        public static void WriteFileWithAttributes(object path, object content)
        {
            string encoded = (string)HexChecksumCodec.EncodeWithChecksum(content);
            FileInfo fileInfo = new FileInfo((string)path);
            if (fileInfo.Exists)
            {
                // Resets attributes such as read-only on an existing file so the overwrite below
                // does not fail on them.
                fileInfo.Attributes = FileAttributes.Normal;
            }
            byte[] bytes = new byte[encoded.Length];
            for (int i = 0; i < encoded.Length; i++)
            {
                char value = encoded[i];
                // Keeps only the low 8 bits of each char, so the round trip with
                // DecodeLicenseFields holds only for chars up to 255.
                bytes[i] = (byte)(value & 255);
            }
            File.WriteAllBytes((string)path, bytes);
        }

        /// <summary>
        /// Adds an Allow rule giving the world SID full control, inherited by child folders and
        /// files. NoPropagateInherit limits that inheritance to immediate children.
        /// </summary>
        private static void GrantEveryoneAccess(object path)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo((string)path);
            DirectorySecurity directorySecurity = directoryInfo.GetAccessControl();
            directorySecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            directoryInfo.SetAccessControl(directorySecurity);
        }

        /// <summary>
        /// Writes the token's encoded form, the DEL separator and the email. ReadWebTokenLicense
        /// later reads field 0 of this layout. Any exception, including a failed cast of webToken,
        /// makes it return false.
        /// </summary>
        public static bool SaveWebToken(object webToken, object path)
        {
            try
            {
                string text = ((JsonWebToken)webToken).EncodedToken;
                text = text + cSeparator.ToString();
                text = text + ((BIMcollabWebToken)webToken).BIMcollabEmail;
                WriteFileWithAttributes(path, text);
                // Runs only after the write succeeds, so an access-rule failure still returns
                // false even though the file is already written.
                GrantEveryoneAccess(path);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes only the on-premise key file; the web-token license file is left. Errors are
        /// ignored.
        /// </summary>
        public static void DeleteLicenseFile()
        {
            try
            {
                File.Delete(GetOnPremiseKeyFilePath());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Ensures the directory exists before saving, because the file write does not create
        /// missing folders. Write failures inside SaveWebToken come back as false, so this catch
        /// mainly sees errors from the directory step.
        /// </summary>
        public static bool TrySaveWebTokenLicense(object webToken)
        {
            try
            {
                ErrorReport.WriteTimestampedEntry(LookupString(1850));
                string text = GetCommonDataDirectory();
                if (!Directory.Exists(text))
                {
                    Directory.CreateDirectory(text);
                }
                string text2 = GetLicenseFilePath();
                bool flag = SaveWebToken(webToken, text2);
                ErrorReport.WriteTimestampedEntry(flag ? LookupString(2038) : LookupString(1958));
                return flag;
            }
            catch (Exception ex)
            {
                // Adds a type-specific log line for three exception kinds. The message line below
                // is logged for every exception.
                if (ex is UnauthorizedAccessException)
                {
                    ErrorReport.WriteTimestampedEntry(string.Format(LookupString(2128), ex.GetType()));
                }
                else if (ex is ArgumentNullException)
                {
                    ErrorReport.WriteTimestampedEntry(string.Format(LookupString(2292), ex.GetType()));
                    ErrorReport.WriteTimestampedEntry(LookupString(2412) + GetCommonDataDirectory());
                }
                else if (ex is DirectoryNotFoundException)
                {
                    ErrorReport.WriteTimestampedEntry(string.Format(LookupString(2448), ex.GetType(), GetCommonDataDirectory()));
                }
                ErrorReport.WriteTimestampedEntry(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// A null license counts as expired. The end date is compared with today's midnight, so a
        /// license ending any time today is not yet expired; one ending yesterday is.
        /// </summary>
        public static bool IsLicenseExpired(object license)
        {
            bool result = true;
            if (license != null)
            {
                DateTime now = DateTime.Now;
                DateTime today = new DateTime(now.Year, now.Month, now.Day);
                result = ((ModelLicenseFile)license).ActivationEndDate.CompareTo(today) < 0;
            }
            return result;
        }

        /// <summary>
        /// Null counts as expiring. Example: today the 1st and days 30 give a limit of the 31st
        /// 00:00, so an end date on the 30th returns true and one on the 31st returns false. A
        /// negative days value moves the limit into the past.
        /// </summary>
        public static bool IsLicenseExpiringWithin(object license, int days)
        {
            bool result = true;
            if (license != null)
            {
                DateTime now = DateTime.Now;
                DateTime today = new DateTime(now.Year, now.Month, now.Day);
                DateTime dateTime = today.AddDays(days);
                result = ((ModelLicenseFile)license).ActivationEndDate.CompareTo(dateTime) < 0;
            }
            return result;
        }

        /// <summary>
        /// Returns false for a null license or when either name is null or empty. Otherwise it
        /// compares the trimmed names with exact, case-sensitive equality.
        /// </summary>
        public static bool IsMachineNameMatch(object license)
        {
            bool result = false;
            if (license == null)
            {
                return result;
            }
            string machineName = Controller.GetMachineName();
            if (string.IsNullOrEmpty(((ModelLicenseFile)license).MachineName))
            {
                return result;
            }
            if (string.IsNullOrEmpty(machineName))
            {
                return result;
            }
            if (((ModelLicenseFile)license).MachineName.Trim() == machineName.Trim())
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Resolves a numeric resource id to its string, casting the lookup result to string.
        /// </summary>
        internal static string LookupString(int id)
        {
            return (string)StringResources.GetString(id);
        }
    }
}
