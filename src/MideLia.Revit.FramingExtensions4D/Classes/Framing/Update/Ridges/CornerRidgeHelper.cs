/*
 * Keeps the two profile segments that meet at a corner ridge and a vector toward its lower side.
 * GetConnectingSegment returns the higher segment for any position that IsRidgeHigherSide accepts,
 * and the lower segment for every other position.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

public class CornerRidgeHelper
{
    public readonly ProfileSegment HigherSegment;
    public readonly ProfileSegment LowerSegment;
    public readonly XYZ VectorToLowerSide;

    public CornerRidgeHelper(ProfileSegment higherSegment, ProfileSegment lowerSegment, XYZ vectorToLowerSide)
    {
        HigherSegment = higherSegment;
        LowerSegment = lowerSegment;
        VectorToLowerSide = vectorToLowerSide;
    }

    public ProfileSegment GetConnectingSegment(JoinItemPossition position)
    {
        if (JoinItemPositionUtils.IsRidgeHigherSide(position))
            return HigherSegment;
        return LowerSegment;
    }
}
