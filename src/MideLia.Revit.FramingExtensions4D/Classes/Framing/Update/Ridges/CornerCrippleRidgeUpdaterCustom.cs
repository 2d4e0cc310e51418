using System.Collections.Generic;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places the members of a stepped (corner) ridge standing over (or under) an opening: the
    /// ridge block as at a stepped ridge, each member cut where it meets the element hit between
    /// the plates and the opening (the header for top ridges, the sill for bottom ones).
    /// </summary>
    public class CornerCrippleRidgeUpdaterCustom : RidgeBlockUpdater
    {
        private readonly PointAndElement _pointAndElement;

        public CornerCrippleRidgeUpdaterCustom(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            PointAndElement pointAndElement)
            : base(frameManager, openingBoxes)
        {
            _pointAndElement = pointAndElement;
        }

        protected override Line GetInsertLineOnVerticalRidgeProfile(CustomJoinItemAnalyzed item, ProfileNode profileNode, out int neededEndPoint)
        {
            var line = base.GetInsertLineOnVerticalRidgeProfile(item, profileNode, out neededEndPoint);
            return CutAtLevel(line, _pointAndElement?.Point, profileNode is TopProfileNode);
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
