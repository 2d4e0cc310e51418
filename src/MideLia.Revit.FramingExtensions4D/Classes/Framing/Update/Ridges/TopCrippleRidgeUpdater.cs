using System.Collections.Generic;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.Extentions.Calculate.Intersections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// Places the studs of a top ridge standing over an opening: each member runs down from the
    /// top plates only as far as the element under the ridge (the opening's header).
    /// </summary>
    public class TopCrippleRidgeUpdater : CrippleRidgeUpdaterBase
    {
        public TopCrippleRidgeUpdater(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            PointAndElement pointAndElement, RidgeBlock ridgeBlock)
            : base(frameManager, openingBoxes, pointAndElement, ridgeBlock, true)
        {
        }
    }
}
