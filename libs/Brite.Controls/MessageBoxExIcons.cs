namespace Brite.Controls
{
    /// <summary>
    /// The picture beside the text of a MessageBoxEx.
    /// </summary>
    public enum MessageBoxExIcons
    {
        None,
        Information,
        Question,
        Warning,
        Error
    }
}
