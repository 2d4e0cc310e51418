using System.Collections.Generic;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places the studs of a top ridge standing over an opening: each member runs down from the
    /// top plates only as far as the element under the ridge (the opening's header).
    /// </summary>
    public class TopCrippleRidgeUpdater : NonSteepedRidgeUpdater
    {
        private readonly PointAndElement _pointAndElement;

        public TopCrippleRidgeUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            PointAndElement pointAndElement, RidgeBlock ridgeBlock)
            : base(frameManager, openingBoxes, ridgeBlock)
        {
            _pointAndElement = pointAndElement;
        }

        protected override Line GetInsertLineOnVerticalRidgeProfile(CustomJoinItemAnalyzed item, ProfileNode profileNode, out int neededEndPoint)
        {
            var line = base.GetInsertLineOnVerticalRidgeProfile(item, profileNode, out neededEndPoint);
            return CutAtLevel(line, _pointAndElement?.Point, true);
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
