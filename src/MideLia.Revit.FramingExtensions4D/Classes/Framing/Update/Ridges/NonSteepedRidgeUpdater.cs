using System.Collections.Generic;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places the studs of a ridge where two plate segments meet at a peak (or a valley of the
    /// bottom plates): the ridge block's members, fitted between the two segments of the node.
    /// </summary>
    public class NonSteepedRidgeUpdater : RidgeBlockUpdater
    {
        protected readonly RidgeBlock _block;

        public NonSteepedRidgeUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, RidgeBlock ridgeBlock)
            : base(frameManager, openingBoxes)
        {
            _block = ridgeBlock;
        }

        /// <summary>
        /// Fits the block to the ridge of the node between its left and right segments; the ridge
        /// is then a non-stepped one of the top or bottom profile.
        /// </summary>
        public void CreateUpdate(Ridge ridge, ProfileNode profileNode)
        {
            if (_block == null || ridge == null || profileNode == null)
            {
                return;
            }

            bool isTop = profileNode is TopProfileNode;
            ProfileSegment left = isTop
                ? (ProfileSegment)_frame.SearchTopProfileSegment(profileNode.LeftSegmentUID)
                : _frame.SearchBottomProfileSegment(profileNode.LeftSegmentUID);
            ProfileSegment right = isTop
                ? (ProfileSegment)_frame.SearchTopProfileSegment(profileNode.RightSegmentUID)
                : _frame.SearchBottomProfileSegment(profileNode.RightSegmentUID);

            XYZ up = isTop ? _fv.BottomToTop : _fv.BottomToTop.Negate();
            CreateUpdate(ridge, profileNode, _block, Get(left, right, profileNode, up, _fv));
            ridge.RidgeType = isTop ? RidgeType.NonSteepedTop : RidgeType.NonSteepedBottom;
        }
    }
}
