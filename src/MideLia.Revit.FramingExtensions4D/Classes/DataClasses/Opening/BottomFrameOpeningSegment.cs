using System;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The segment along the bottom of an opening, carrying the sill members.
    /// </summary>
    public class BottomFrameOpeningSegment : FrameOpeningSegment
    {
        public BottomFrameOpeningSegment()
        {
        }

        public BottomFrameOpeningSegment(Curve curve, FamilySymbol framingSymbol)
        {
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            UID = Guid.NewGuid().ToString();
        }
    }
}
