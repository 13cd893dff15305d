/*
 * Filters pasted text so that only hexadecimal digits reach this text box, and spreads long pastes
 * across a chain of such boxes. On a paste message, clipboard text has its whitespace removed and
 * is rejected whole if any other character remains. Otherwise it fills this box up to MaxLength,
 * and the remainder is passed to the next box.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Windows.Input;

namespace PasteGuard
{
    class ChainedPasteTextBox : TextBox
    {
        private const int WM_CUT = 0x0300;
        private const int WM_PASTE = 0x0302;
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int VK_V = 0x56;
        private const int VK_INSERT = 0x2d;
        /// <summary>
        /// Receives text beyond this box's MaxLength; when null the overflow is dropped.
        /// </summary>
        private ChainedPasteTextBox m_nextTextBox = null;
        public void SetNextTextBox(ref ChainedPasteTextBox nextTextBox)
        {
            m_nextTextBox = nextTextBox;
        }
        protected override void WndProc(ref Message m)
        {
            int keyEvent = 0;
            bool pasteKeyPressed = false;
            // someone hits the paste key?
            if (m.Msg == WM_KEYDOWN)
            {
                keyEvent = m.WParam.ToInt32();
                if (keyEvent == VK_V) // CTRL-v
                    pasteKeyPressed = (Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) > 0 || (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) > 0;
                if (keyEvent == VK_INSERT) // SHIFT-Insert
                    pasteKeyPressed = (Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) > 0 || (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) > 0;
                // Returning before base.WndProc keeps the Ctrl+V or Shift+Insert key-down from
                // default handling.
                if (pasteKeyPressed)
                    return;
            }
            else if (m.Msg == WM_PASTE)
            {
                // only check the clipboard if the user pressed paste
                if (Clipboard.ContainsText())
                {
                    InsertFilteredText(Clipboard.GetText());
                }
                // Skipping base.WndProc means the unfiltered default paste never runs, so a
                // clipboard without text pastes nothing.
                return;
            }

            base.WndProc(ref m);
        }

        public void InsertFilteredText(string text)
        {
            if (null == text)
                return;
            string originalString = BririTra.Controller.RemoveWhitespace(text);

            // get rid of nasty control-codes by being restrictive about accepted symbols
            Regex r = new Regex("[^A-Fa-f0-9]");

            // For example "12 ab" becomes "12ab" and is accepted, while "12-ab" is rejected and
            // the box keeps its old text.
            if (r.IsMatch(originalString))
            {
                MessageBox.Show("Please paste without unexpected characters");
                return;
            }
            // With MaxLength 4, "0A1B2C" leaves "0A1B" here and forwards "2C".
            int index = Math.Min(originalString.Length, MaxLength);

            var stringChange = originalString.Substring(0, index);
            var stringRemainder = originalString.Substring(index);

            // place text back into the text box

            Text = stringChange;

            // Only the box that takes the last of the text gets the caret and focus.
            if (stringRemainder.Equals(""))
            {
                // Place cursor at the end
                Select(Text.Length, 0);
                Focus();
                return;
            }

            if (null != m_nextTextBox)
                m_nextTextBox.InsertFilteredText(stringRemainder);
        }
    }
}
