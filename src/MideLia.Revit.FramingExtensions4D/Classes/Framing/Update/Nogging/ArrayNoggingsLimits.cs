using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Where an array of noggings runs: from the measuring point along ArrayDirection up to
    /// MaxPoint, each nogging drawn along NoggingLeftToRightDirection.
    /// </summary>
    public class ArrayNoggingsLimits
    {
        /// <summary>
        /// The direction the array steps in (from one nogging row to the next).
        /// </summary>
        public XYZ ArrayDirection { get; set; }

        /// <summary>
        /// The last point the array may reach.
        /// </summary>
        public XYZ MaxPoint { get; set; }

        /// <summary>
        /// The direction of each nogging, from the frame's left to its right.
        /// </summary>
        public XYZ NoggingLeftToRightDirection { get; set; }

        /// <summary>
        /// The array was measured from the frame's start towards its end (kept on every nogging
        /// as the NoggingIsFromStartToEnd setting).
        /// </summary>
        public bool LimitIsFromStartToEnd { get; set; }
    }
}
