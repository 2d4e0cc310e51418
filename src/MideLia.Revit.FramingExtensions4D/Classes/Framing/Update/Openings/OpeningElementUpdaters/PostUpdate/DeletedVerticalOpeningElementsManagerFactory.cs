using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate
{
    /// <summary>
    /// Makes the manager of deleted kings and trimmers of an opening, over the horizontal members
    /// (headers, top support headers, sills) that can be joined to them.
    /// </summary>
    public static class DeletedVerticalOpeningElementsManagerFactory
    {
        public static IDeletedVerticalOpeningElementsManager Create(WallFramingManager frameManager, FrameOpening fOpening)
        {
            return new DeletedVerticalOpeningElementsManager(frameManager, GetHorizontalCurves(fOpening));
        }

        /// <summary>
        /// For a joined opening: the horizontal members of every opening in the join and the
        /// shared top support headers.
        /// </summary>
        public static IDeletedVerticalOpeningElementsManager Create(WallFramingManager frameManager, JoinedFrameOpening jOpening)
        {
            var curves = jOpening.OpeningsInJoin.SelectMany(GetHorizontalCurves).ToList();
            if (jOpening.TopSupportPool?.SharedSegments != null)
            {
                curves.AddRange(jOpening.TopSupportPool.SharedSegments.Select(x => x?.Header?.TopSegment?.ProfileCurve));
            }

            return new DeletedVerticalOpeningElementsManager(frameManager, curves);
        }

        private static IEnumerable<ProfileCurve> GetHorizontalCurves(FrameOpening fOpening)
        {
            return new[]
            {
                fOpening?.OpeningHeader?.TopSegment?.ProfileCurve,
                fOpening?.TopSupportHeader?.TopSegment?.ProfileCurve,
                fOpening?.OpeningSill?.BottomSegment?.ProfileCurve
            };
        }
    }
}
