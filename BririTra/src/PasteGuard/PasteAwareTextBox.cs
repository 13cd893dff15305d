/*
 * A TextBox that routes pasted clipboard text through a pattern check and spreads it across a
 * chain of boxes. Ctrl+V and Shift+Insert keydowns are withheld from the base control, and
 * WM_PASTE messages read clipboard text and call InsertFilteredText. Text that matches fills this
 * box up to MaxLength, and the rest goes to the box set by SetNextTextBox.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Input;
using BririTra;

namespace PasteGuard
{
    class PasteAwareTextBox : TextBox
    {
        private const int WM_CUT = 0x0300;
        private const int WM_PASTE = 0x0302;
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int VK_V = 0x56;
        private const int VK_INSERT = 0x2d;

        /// <summary>
        /// The box that receives overflow text; when null, overflow is dropped.
        /// </summary>
        private PasteAwareTextBox m_nextTextBox;

        public void SetNextTextBox(ref PasteAwareTextBox nextTextBox)
        {
            m_nextTextBox = nextTextBox;
        }

        protected override void WndProc(ref Message m)
        {
            bool callBase = true;
            int msg = m.Msg;
            if (msg == WM_KEYDOWN)
            {
                int vbKey = m.WParam.ToInt32();
                if (vbKey == VK_INSERT)
                {
                    bool leftShiftPressed = Keyboard.GetKeyStates(Key.LeftShift).HasFlag(KeyStates.Down);
                    bool rightShiftPressed = Keyboard.GetKeyStates(Key.RightShift).HasFlag(KeyStates.Down);
                    bool isPastingToControl = leftShiftPressed || rightShiftPressed;
                    if (isPastingToControl)
                    {
                        // Dropping the Shift+Insert keydown keeps the shortcut away from the base
                        // control; pasting is handled only by the WM_PASTE branch below.
                        callBase = false;
                    }
                }
                else if (vbKey == VK_V)
                {
                    bool leftCtrlPressed = Keyboard.GetKeyStates(Key.LeftCtrl).HasFlag(KeyStates.Down);
                    bool rightCtrlPressed = Keyboard.GetKeyStates(Key.RightCtrl).HasFlag(KeyStates.Down);
                    bool isPastingToControl = leftCtrlPressed || rightCtrlPressed;
                    if (isPastingToControl)
                    {
                        // The Ctrl+V keydown is withheld in the same way as Shift+Insert.
                        callBase = false;
                    }
                }
            }
            else if (msg == WM_PASTE)
            {
                // Non-text clipboard contents insert nothing, and the base control still never
                // sees the WM_PASTE.
                if (Clipboard.ContainsText())
                {
                    InsertFilteredText(Clipboard.GetText());
                }

                callBase = false;
            }

            if (callBase)
            {
                base.WndProc(ref m);
            }
        }

        public void InsertFilteredText(string text)
        {
            if (text == null)
            {
                return;
            }

            // The cleaned result, not the raw text, is what gets checked and split.
            string originalString = Controller.RemoveWhitespace(text);
            // On a failed match a message is shown and no box changes.
            if (!new Regex((string)ResourceLookup.StringResources.GetString(5118)).IsMatch(originalString))
            {
                MessageBox.Show((string)ResourceLookup.StringResources.GetString(5138));
                return;
            }

            // For example, with MaxLength 4, "123456" leaves "1234" here and passes "56" on.
            string stringChange = originalString.Substring(0, Math.Min(MaxLength, originalString.Length));
            string stringRemainder = originalString.Substring(Math.Min(originalString.Length, MaxLength));
            // This replaces the whole existing text rather than inserting at the caret.
            Text = stringChange;

            // The caret moves to the end and the box takes focus only when all the text fit here.
            if (stringRemainder == "")
            {
                Select(Text.Length, 0);
                Focus();
                return;
            }

            if (m_nextTextBox != null)
            {
                // The next box runs the same check on the remainder alone.
                m_nextTextBox.InsertFilteredText(stringRemainder);
            }
        }
    }
}
