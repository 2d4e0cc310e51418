/*
 * A top frame segment of an opening, built from a curve and framing symbol and given a fresh GUID
 * string as its UID.
 */
using System;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class TopFrameOpeningSegment : FrameOpeningSegment
    {
        public TopFrameOpeningSegment()
        {
        }

        public TopFrameOpeningSegment(Curve curve, FamilySymbol framingSymbol)
        {
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            UID = Guid.NewGuid().ToString();
        }
    }
}
