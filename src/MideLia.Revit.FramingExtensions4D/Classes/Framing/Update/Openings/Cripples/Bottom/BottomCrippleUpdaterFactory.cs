using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    public static class BottomCrippleUpdaterFactory
    {
        /// <summary>
        /// The updater of the bottom cripples under a sill; customType, when given, is the type all
        /// members of the cripples take (the joined trimmers' type).
        /// </summary>
        public static IBottomCrippleUpdater Create(WallFramingManager frameManager, FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager, SharedSegmentAndSill openingSill, CrippleStudManager bottomCrippleStudsManager,
            string openingUid, double bottomOffset, bool useVerticalSegments, List<VerticalFrameSegment> verticalSegments,
            SerializedTypeByDepth customType = null)
        {
            return new BottomCrippleUpdaterCustom(frameManager, fOpening, intersectManager, openingSill, bottomCrippleStudsManager,
                openingUid, bottomOffset, useVerticalSegments, verticalSegments, customType);
        }
    }
}
