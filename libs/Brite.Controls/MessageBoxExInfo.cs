using System.Collections.Generic;
using System.Windows.Forms;

namespace Brite.Controls
{
    /// <summary>
    /// What a MessageBoxEx shows: title, text, icon, its own buttons and, with UseOptionCheck, a
    /// check box whose state is written back to OptionCheckValue when the box closes.
    /// </summary>
    public class MessageBoxExInfo
    {
        /// <summary>
        /// The window the box belongs to; null for none.
        /// </summary>
        public IWin32Window FormOwner { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public MessageBoxExIcons Icon { get; set; } = MessageBoxExIcons.None;

        public List<MessageBoxExButton> Buttons { get; set; } = new List<MessageBoxExButton>();

        public bool UseOptionCheck { get; set; }

        public bool? OptionCheckValue { get; set; }

        public string OptionCheckText { get; set; }
    }
}
