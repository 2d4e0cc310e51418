using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// The members of the main frame around one opening (headers, sills, trimmers, cripples),
    /// exported as a block of their own: their common box (length, height, thickness) and its
    /// bottom-left-back corner measured from the frame's left, bottom and back planes.
    /// </summary>
    public class SubFrameM
    {
        public SubFrameM(OpeningSubFrame subFrame, List<MemberM> members, XYZ blpByFrameBP,
            double boundingL, double boundingH, double boundingThickness)
        {
            SubFrame = subFrame;
            Members = members ?? new List<MemberM>();
            BLPbyFrameBP = blpByFrameBP;
            BoundingL = boundingL;
            BoundingH = boundingH;
            BoundingThickness = boundingThickness;
        }

        public OpeningSubFrame SubFrame { get; }

        public List<MemberM> Members { get; }

        public XYZ BLPbyFrameBP { get; }

        public double BoundingL { get; }

        public double BoundingH { get; }

        public double BoundingThickness { get; }
    }
}
