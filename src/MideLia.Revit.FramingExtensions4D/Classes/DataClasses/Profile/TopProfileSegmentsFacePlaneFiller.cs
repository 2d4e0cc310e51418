/*
 * Supplies the face-plane normals for top-plate profile segments, while the base class fills the
 * left group and then the right and stores each result on the segment.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.Revit.FramingExtensions4D.Classes.Services.TopBottomPlates;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

public class TopProfileSegmentsFacePlaneFiller : ProfileSegmentsFacePlaneFillerBase
{
    public TopProfileSegmentsFacePlaneFiller(TotalFrame frame) : base(frame)
    {
    }

    public void Fill(TopProfileModel model)
    {
        try
        {
            this.Fill(model?.LeftSegmentGroup?.Segments);
            this.Fill(model?.RightSegmentGroup?.Segments);
        }
        catch
        {
       
        }
      
    }

    public override XYZ GetNormal(ProfileSegment segment)
    {
        // A normal stored on the segment under this setting takes precedence and is reversed
        // before use.
        if (segment.GetSetting("ThisProfileCurveJoinsToSlopedFaceWithNormal", out SerializableXYZ normal))
            return normal.GetXYZ().Negate();

        // The frame's slope test picks the formula, and unlike in the bottom-plate filler neither
        // result is negated.
        var rotated = _frame.IsTopRotateBySlope(segment);
        if (!rotated)
        {
            return BeamCreator.GetVectorPerpendicularWithGround(_frame.CommonWallFrameInfo.FrameV, segment.ProfileCurve.GetVector());
        }

        return segment.ProfileCurve.GetVector()
            .CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal);
    }
}
