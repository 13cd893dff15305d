/*
 * Tests the readers and helpers behind the licence check on the shipped expired test files. They
 * cover the key file's fields and checksum, the expiry and machine-name rules, web token reading,
 * checksummed text, the Rijndael round trip and the error log. No test calls the service or opens
 * a dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BimCollabLicensing;
using BririTra.SharedCode.Licensing;
using Diagnostics;
using HexCodec;
using MiveLin;
using Xunit;

namespace BririTra.Tests
{
    /// <summary>
    /// The licence files and web tokens the check reads, on the expired test data the project ships.
    /// </summary>
    public class LicenseFileTests
    {
        /// <summary>
        /// Copies a data file into the temp folder with only its first character changed: A becomes
        /// B, and any other character becomes A. For example, "AB12" gives "BB12". The length stays
        /// the same, and the file must not be empty.
        /// </summary>
        private static string ChangedCopy(string name)
        {
            string text = File.ReadAllText(TestMachine.Data(name));
            string changed = Path.Combine(Path.GetTempPath(), "changed-" + name);
            File.WriteAllText(changed, (text[0] == 'A' ? "B" : "A") + text.Substring(1));
            return changed;
        }

        [Fact]
        public void OnPremiseKeyFileGivesItsFields()
        {
            ModelLicenseFile license = LicenseService.ReadOnPremiseLicense(TestMachine.Data("expired-other-machine.key"));

            Assert.Equal("TEST-KEY-EXPIRED-0001", license.LicenseKey);
            Assert.Equal("another-machine", license.MachineName);
            Assert.Equal(new DateTime(2020, 1, 1), license.ActivationStartDate);
            Assert.Equal(new DateTime(2021, 1, 1), license.ActivationEndDate);
            Assert.Equal("01/01/2021", license.ActivationEndDateString);
            Assert.Equal("tester@licensing.example", license.UserEmail);
            // With no tokens, this file could not pass the key-file step of the check even if it
            // were current.
            Assert.Null(license.Tokens);
            Assert.True(LicenseService.IsLicenseExpired(license));
            Assert.False(LicenseService.IsMachineNameMatch(license));
        }

        [Fact]
        public void KeyFileWithAWrongChecksumOrNoFileGivesNull()
        {
            // A changed character and a missing file both give null rather than an exception.
            Assert.Null(LicenseService.ReadOnPremiseLicense(ChangedCopy("expired-other-machine.key")));
            Assert.Null(LicenseService.ReadOnPremiseLicense(Path.Combine(Path.GetTempPath(), "no-such.key")));
        }

        [Fact]
        public void LicenceExpiresAfterItsEndDayAndANullLicenceCountsAsExpired()
        {
            // A licence that ends today is not expired. One that ends a tick before today is
            // expired, and so is null.
            ModelLicenseFile endsToday = new ModelLicenseFile { ActivationEndDate = DateTime.Today };

            Assert.False(LicenseService.IsLicenseExpired(endsToday));
            Assert.True(LicenseService.IsLicenseExpired(new ModelLicenseFile { ActivationEndDate = DateTime.Today.AddTicks(-1) }));
            Assert.True(LicenseService.IsLicenseExpired(null));
            // For a licence ending today, a window of 0 days gives false and a window of 1 day
            // gives true; null gives true.
            Assert.False(LicenseService.IsLicenseExpiringWithin(endsToday, 0));
            Assert.True(LicenseService.IsLicenseExpiringWithin(endsToday, 1));
            Assert.True(LicenseService.IsLicenseExpiringWithin(null, 1));
        }

        [Fact]
        public void MachineNameMatchesThisMachineTrimmedAndNeverAnEmptyName()
        {
            // Spaces around the stored name are ignored, while an empty name and a null licence
            // never match.
            Assert.True(LicenseService.IsMachineNameMatch(new ModelLicenseFile { MachineName = " " + Environment.MachineName + " " }));
            Assert.False(LicenseService.IsMachineNameMatch(new ModelLicenseFile { MachineName = "" }));
            Assert.False(LicenseService.IsMachineNameMatch(null));
        }

        [Fact]
        public void WebTokenFileGivesAnExpiredTokenWithItsClaims()
        {
            BIMcollabWebToken token = LicenseService.ReadWebTokenLicense(TestMachine.Data("expired-web-token.lic"));

            Assert.True(token.IsValid);
            Assert.True(token.IsExpired);
            Assert.Equal("tester-0001", token.BIMcollabID);
            Assert.Equal("tester@licensing.example", token.BIMcollabEmail);
            // The comparison is made in UTC so that the test holds in any time zone.
            Assert.Equal(new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc), token.ExpiryDateTime.ToUniversalTime());
        }

        [Fact]
        public void TokenMissingAClaimIsNotValidAndTextThatIsNoTokenGivesNull()
        {
            // The payload is Base64 with its '=' padding trimmed.
            string payload = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"id\":\"tester-0001\",\"email\":\"tester@licensing.example\",\"exp\":1577836800}")).TrimEnd('=');

            Assert.False(new BIMcollabWebToken("eyJhbGciOiJub25lIiwidHlwIjoiSldUIn0." + payload + ".").IsValid);
            // A key file read as a web token gives null, not an exception.
            Assert.Null(LicenseService.ReadWebTokenLicense(TestMachine.Data("expired-other-machine.key")));
        }

        [Fact]
        public void ChecksummedTextComesBackUnlessACharacterIsChanged()
        {
            string stored = File.ReadAllText(TestMachine.Data("checksummed-password.txt"));

            Assert.Equal("proxy-secret", HexChecksumCodec.UnwrapChecksum(stored));
            // One changed character makes UnwrapChecksum return an empty string instead of
            // throwing.
            Assert.Equal("", HexChecksumCodec.UnwrapChecksum("x" + stored.Substring(1)));
        }

        [Fact]
        public void RijndaelDecryptGivesBackWhatEncryptWasGiven()
        {
            byte[] data = Encoding.UTF8.GetBytes("licence data");
            // A fixed key and IV make the run repeatable; only the round trip is checked, not the
            // ciphertext.
            byte[] key = Enumerable.Range(0, 32).Select(i => (byte)i).ToArray();
            byte[] iv = Enumerable.Range(0, 16).Select(i => (byte)(i * 7)).ToArray();

            Assert.Equal(data, RijndaelMethod.Decrypt(RijndaelMethod.Encrypt(data, key, iv), key, iv));
        }

        [Fact]
        public void ErrorLogGetsATimestampedEntry()
        {
            // The log path is the data folder plus the name stored under string entry 168.
            // EndsWith lets earlier entries stay in the file.
            string log = Path.Combine(ErrorReport.ResolveDataFolder(), (string)ErrorReport.LookupString(168));

            ErrorReport.WriteTimestampedEntry("entry from the tests");

            Assert.EndsWith("entry from the tests" + Environment.NewLine, File.ReadAllText(log));
        }
    }
}
