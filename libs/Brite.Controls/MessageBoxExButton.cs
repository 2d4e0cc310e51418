namespace Brite.Controls
{
    /// <summary>
    /// A button of a MessageBoxEx: the value Show returns when it is pressed and its caption
    /// ('_' marks the access key, as in WPF).
    /// </summary>
    public class MessageBoxExButton
    {
        public MessageBoxExButton(string value, string text)
        {
            Value = value;
            Text = text;
        }

        public string Value { get; set; }

        public string Text { get; set; }
    }
}
