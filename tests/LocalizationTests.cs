/*
 * Checks how Localization reads language text: the line format with comments, repeated keys and
 * bad lines, and how a language file and a default file combine in lookups.
 */
using System.Collections.Generic;
using System.IO;
using PRIVIVEX;
using Xunit;

namespace BririTra.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void LanguageFileLinesSkipCommentsKeepTheFirstOfARepeatedKeyAndFailOnALineWithoutComma()
        {
            // Line comments and block comments are skipped. Each other line splits at its first
            // comma, with both sides trimmed. The second "key" line is ignored.
            string[] lines = { "// a comment,line", "/* a block", "hidden,text", "*/", "key, first, with a comma ", "key,second", "no comma here" };
            Dictionary<string, string> texts = new Dictionary<string, string>();

            // The last line has no comma, so the load fails, yet the expected dictionary shows
            // that entries read before it are kept.
            Assert.False(Localization.LoadText(ref lines, ref texts));
            Assert.Equal(new Dictionary<string, string> { { "key", "first, with a comma" } }, texts);
        }

        [Fact]
        public void DefaultFileFillsTheKeysTheLanguageFileLacksAndAMissingKeyReadsEmpty()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "localization-test")).FullName;
            File.WriteAllLines(Path.Combine(folder, "nl.txt"), new[] { "LicenseInfo,Licentie-informatie" });
            File.WriteAllLines(Path.Combine(folder, "en.txt"), new[] { "LicenseInfo,License information", "Close,Close" });
            // Clears texts loaded earlier, because the loaded texts are static and shared with
            // other tests.
            Localization.ClearText();
            try
            {
                // The first path is the language file and the second is the default. Close exists
                // only in the default.
                Assert.True(Localization.LoadText(Path.Combine(folder, "nl.txt"), Path.Combine(folder, "en.txt")));
                Assert.Equal("Licentie-informatie", Localization.GetText("LicenseInfo"));
                Assert.Equal("Close", Localization.GetText("Close"));
                Assert.Equal("", Localization.GetText("Missing"));
            }
            finally
            {
                Localization.ClearText();
            }
        }
    }
}
