/*
 * Supplies the face-plane normals for bottom-plate profile segments, while the base class walks
 * the left group and then the right group and stores a plane on each segment. Every normal
 * returned here is negated, making it the reverse of what the top-plate filler returns in the same
 * case.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.Revit.FramingExtensions4D.Classes.Services.TopBottomPlates;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

public class BottomProfileSegmentsFacePlaneFiller : ProfileSegmentsFacePlaneFillerBase
{
    public BottomProfileSegmentsFacePlaneFiller(TotalFrame frame) : base(frame)
    {
    }

    public void Fill(BottomProfileModel model)
    {
        // An exception ends filling quietly, and segments handled before it keep their planes.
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
        if (segment.GetSetting("ThisProfileCurveJoinsToSlopedFaceWithNormal", out SerializableXYZ normal))
            return normal.GetXYZ().Negate();

        var rotated = _frame.IsBottomRotateBySlope(segment);
        if (!rotated)
        {
            return BeamCreator.GetVectorPerpendicularWithGround(_frame.CommonWallFrameInfo.FrameV, segment.ProfileCurve.GetVector()).Negate();
        }

        return segment.ProfileCurve.GetVector()
            .CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal).Negate();
    }
}
