/*
 * Checks that pasting hex into two chained four-character boxes fills them in turn, and that a
 * refused paste is reported through a message box.
 */
using PasteGuard;
using Xunit;

namespace BririTra.Tests
{
    public class PasteGuardTests
    {
        [Fact]
        public void PastedHexFillsTheChainAndOtherCharactersAreRefused()
        {
            ChainedPasteTextBox first = new ChainedPasteTextBox { MaxLength = 4 };
            ChainedPasteTextBox next = new ChainedPasteTextBox { MaxLength = 4 };
            first.SetNextTextBox(ref next);
            UserAtScreen user;
            using (user = new UserAtScreen())
            {
                first.InsertFilteredText("0a1B c9");
                next.InsertFilteredText("c9-x");
            }

            // The recorded messages show a single refusal across both pastes.
            Assert.Equal("0a1B|c9", first.Text + "|" + next.Text);
            Assert.Equal(new[] { "Please paste without unexpected characters" }, user.Messages);
        }
    }
}
