/*
 * Builds a face plane for each profile segment from a normal chosen by a subclass, anchored at the
 * start point of the segment's profile curve and typed as auto-calculated from the profile.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

public class ProfileSegmentsFacePlaneFillerBase
{
    protected TotalFrame _frame;

    protected ProfileSegmentsFacePlaneFillerBase(TotalFrame frame)
    {
        _frame = frame;
    }

    protected void Fill<T>(List<T> segments) where T : ProfileSegment =>
        segments?.ForEach(Fill);

    private void Fill(ProfileSegment segment)
    {
        // Null segments and segments without a profile curve are skipped and keep their existing
        // plane.
        if (segment?.ProfileCurve != null)       
        {
           XYZ planeNormal = GetNormal(segment);    
            var origin = segment.ProfileCurve.GetStartPoint();
            segment.CurveFacePlane = new MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter.EndLengthen(planeNormal, origin, EndLengthenType.AutoCalculatedFromProfile);
        }
    }

    public virtual XYZ GetNormal(ProfileSegment segment) => null;
}
