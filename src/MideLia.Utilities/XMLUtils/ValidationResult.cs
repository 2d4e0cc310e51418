/*
 * Two-state outcome of an XML validation: success or failure.
 */
namespace MideLia.Utilities.XMLUtils
{
    public enum ValidationResult
    {
        Success,
        Failed
    }
}
