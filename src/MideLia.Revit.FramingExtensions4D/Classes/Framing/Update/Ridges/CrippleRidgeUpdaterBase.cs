using System.Collections.Generic;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places the studs of a ridge standing over (or under) an opening: each member runs from the
    /// plates only as far as the element between the ridge and the opening (the header for top
    /// ridges, the sill for bottom ones).
    /// </summary>
    public abstract class CrippleRidgeUpdaterBase : NonSteepedRidgeUpdater
    {
        private readonly PointAndElement _pointAndElement;

        private readonly bool _keepHigherEnd;

        protected CrippleRidgeUpdaterBase(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            PointAndElement pointAndElement, RidgeBlock ridgeBlock, bool keepHigherEnd)
            : base(frameManager, openingBoxes, ridgeBlock)
        {
            _pointAndElement = pointAndElement;
            _keepHigherEnd = keepHigherEnd;
        }

        protected override Line GetInsertLineOnVerticalRidgeProfile(CustomJoinItemAnalyzed item, ProfileNode profileNode, out int neededEndPoint)
        {
            var line = base.GetInsertLineOnVerticalRidgeProfile(item, profileNode, out neededEndPoint);
            return CutAtLevel(line, _pointAndElement?.Point, _keepHigherEnd);
        }

        /// <summary>
        /// The cut member ends on the element hit, not in the opening, so it only has to be left.
        /// </summary>
        protected override bool IsAllowedToPlace(Line insertLine)
        {
            return insertLine != null;
        }
    }
}
