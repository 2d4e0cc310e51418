using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brite.Controls
{
    /// <summary>
    /// A message box with buttons of its own choice and an optional check box (e.g. "use for
    /// the next conflicts").
    /// </summary>
    public static class MessageBoxEx
    {
        /// <summary>
        /// Shows the box and waits. Returns the Value of the pressed button, or null when the box
        /// was closed without one. With UseOptionCheck, info.OptionCheckValue holds the check
        /// box's state afterwards.
        /// </summary>
        public static string Show(MessageBoxExInfo info)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }
            string result = null;
            // ShowDialog does not dispose the form, so the using block disposes it after the box
            // closes.
            using (var form = new Form())
            {
                form.Text = info.Title ?? string.Empty;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                // The box centres on its owner when one is given, otherwise on the screen.
                form.StartPosition = info.FormOwner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                form.Padding = new Padding(12);

                var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
                var icon = GetIcon(info.Icon);
                if (icon != null)
                {
                    layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), Size = icon.Size, Margin = new Padding(0, 0, 12, 0) }, 0, 0);
                }
                // MaximumSize height 0 means no height limit. The text wraps at 480 pixels and
                // grows downwards.
                layout.Controls.Add(new Label { Text = info.Text ?? string.Empty, AutoSize = true, MaximumSize = new Size(480, 0) }, 1, 0);

                CheckBox option = null;
                if (info.UseOptionCheck)
                {
                    option = new CheckBox
                    {
                        Text = info.OptionCheckText ?? string.Empty,
                        Checked = info.OptionCheckValue ?? false,
                        AutoSize = true,
                        Margin = new Padding(0, 12, 0, 0)
                    };
                    // Row 1 holds the check box only when it is used; the buttons always go in row
                    // 2.
                    layout.Controls.Add(option, 1, 1);
                }

                var buttons = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, Margin = new Padding(0, 12, 0, 0) };
                // The panel flows right to left, so adding from the last button to the first
                // leaves them on screen in list order.
                for (var i = info.Buttons.Count - 1; i >= 0; i--)
                {
                    var definition = info.Buttons[i];
                    // Text falls back to Value. Underscores become "&", so the letter after one
                    // becomes the button's access key.
                    var button = new Button { Text = (definition.Text ?? definition.Value ?? string.Empty).Replace("_", "&"), AutoSize = true, MinimumSize = new Size(90, 0) };
                    button.Click += (sender, e) =>
                    {
                        // Only a button click sets result; closing the box another way returns
                        // null.
                        result = definition.Value;
                        form.Close();
                    };
                    buttons.Controls.Add(button);
                    if (i == 0)
                    {
                        // The first button in the list is pressed by Enter.
                        form.AcceptButton = button;
                    }
                }
                layout.Controls.Add(buttons, 0, 2);
                layout.SetColumnSpan(buttons, 2);
                form.Controls.Add(layout);

                if (info.FormOwner != null)
                {
                    form.ShowDialog(info.FormOwner);
                }
                else
                {
                    form.ShowDialog();
                }

                if (option != null)
                {
                    // The check state is written back only when the check box was shown; otherwise
                    // OptionCheckValue is left as it was.
                    info.OptionCheckValue = option.Checked;
                }
            }
            return result;
        }

        private static Icon GetIcon(MessageBoxExIcons icon)
        {
            switch (icon)
            {
                case MessageBoxExIcons.Information:
                    return SystemIcons.Information;
                case MessageBoxExIcons.Question:
                    return SystemIcons.Question;
                case MessageBoxExIcons.Warning:
                    return SystemIcons.Warning;
                case MessageBoxExIcons.Error:
                    return SystemIcons.Error;
                default:
                    return null;
            }
        }
    }
}
