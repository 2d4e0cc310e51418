using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// What the top and bottom cripple updaters share.
    /// </summary>
    public static class CrippleUpdaterBase
    {
        /// <summary>
        /// An opening made from the frame's profile that cuts out a side of the frame has no king
        /// on that side, so the cripple standing on its side is framed together with the main
        /// cripples.
        /// </summary>
        public static bool IsSideProfileOpeningSideCrippleTogetherWithMainCripples(FrameOpening fOpening)
        {
            return fOpening != null && fOpening.OpeningInfo.IsOpeningFromProfile &&
                   fOpening.OpeningInfo.HasProfileAndIsSideCutOutOpening(SideCutOutOpeningManager.IncludeTopBottomSideCutOpenings);
        }
    }
}
