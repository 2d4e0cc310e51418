using System.Collections.Generic;
using MideLia.Revit.Extentions.Calculate.Intersections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// The zones a wall's framing keeps studs out of: the openings' real boxes, taken once per
    /// framing (FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds) and read by the later stud passes.
    /// </summary>
    public class ProtectionZones : List<OrientedXYZBox>
    {
        public ProtectionZones()
        {
        }

        public ProtectionZones(IEnumerable<OrientedXYZBox> boxes) : base(boxes ?? new List<OrientedXYZBox>())
        {
        }
    }
}
