/*
 * Contract for vertical blocks that return a start segment line for a given document and frame.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    public interface IVerticalBlock
    {
        Line GetStartSegmentLine(Document doc, TotalFrame frame);
    }
}
