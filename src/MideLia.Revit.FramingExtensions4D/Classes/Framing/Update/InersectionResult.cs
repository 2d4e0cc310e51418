using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// The end point of a beam after it was moved onto the sill frame (or a bottom cripple, or the
    /// opening's bottom curve), and the flag read from the sill intersection's additional data.
    /// </summary>
    public class InersectionResult
    {
        public InersectionResult(XYZ point, bool additionalDataFlag)
        {
            Point = point;
            AdditionalDataFlag = additionalDataFlag;
        }

        /// <summary>
        /// The end point, moved or as given.
        /// </summary>
        public XYZ Point { get; }

        /// <summary>
        /// The sill intersection's additional data read as a bool; false when it is missing or
        /// cannot be parsed.
        /// </summary>
        public bool AdditionalDataFlag { get; }
    }
}
