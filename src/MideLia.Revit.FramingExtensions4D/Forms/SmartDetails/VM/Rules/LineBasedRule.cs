using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// A Smart Details rule that places details along a line-based element (a stud, a plate, a
    /// beam).
    /// </summary>
    [XmlInclude(typeof(LineTopBottomBasedCopy))]
    public class LineBasedRule : SDRule
    {
    }
}
