using System.Collections.Generic;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.Extentions.Calculate.Intersections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places the studs of a bottom ridge standing under an opening: each member runs up from the
    /// bottom plates only as far as the element over the ridge (the opening's sill).
    /// </summary>
    public class BottomCrippleRidgeUpdater : CrippleRidgeUpdaterBase
    {
        public BottomCrippleRidgeUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            PointAndElement pointAndElement, RidgeBlock ridgeBlock)
            : base(frameManager, openingBoxes, pointAndElement, ridgeBlock, false)
        {
        }
    }
}
