using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel2D
{
    /// <summary>
    /// Where a rule's axis lies on the element (Location) and whether the detail placed along it
    /// is turned by 90 degrees.
    /// </summary>
    public class AxisSettings
    {
        public Location Location { get; set; } = Location.Bottom;

        public bool IsRotated90Degrees { get; set; }

        /// <summary>Offsets of the detail from the start and the end of its axis, in internal units (feet).</summary>
        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        /// <summary>Rotation of the detail about its axis at the start of the layout, in degrees.</summary>
        public double StartLayoutRotate { get; set; }
    }
}
