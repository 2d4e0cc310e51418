/*
 * Two-state outcome of an XML read: success or failure.
 */
namespace MideLia.Utilities.XMLUtils
{
    public enum ReadResult
    {
        Success,
        Failed
    }
}
