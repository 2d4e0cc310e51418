using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    /// <summary>
    /// Forms an opening's header frame: the members that follow the top of the opening's profile
    /// (for openings whose top is not a single straight header), lengthened over the sides like a
    /// header.
    /// </summary>
    public class HeaderFrameManager
    {
        protected readonly WallFramingManager FrameManager;
        protected readonly FrameOpening FOpening;

        public HeaderFrameManager(WallFramingManager frameManager, FrameOpening fOpening)
        {
            FrameManager = frameManager;
            FOpening = fOpening;
        }

        /// <summary>
        /// Makes the header frame when the opening has none yet, then syncs its segments with the
        /// opening's profile and places their members; the ridge block gives the members at the
        /// frame's ridges.
        /// </summary>
        public void FormHeaderFrameProfile(FrameOpening fOpening, ComplexHeaderUpdater complexHeaderUpdater, RidgeBlock ridge)
        {
            if (fOpening.HeaderFrame == null)
            {
                fOpening.HeaderFrame = new OpeningHeaderFrame(fOpening.OpeningInfo.ProfileOfOpening, true);
            }

            complexHeaderUpdater.Update(fOpening.HeaderFrame, fOpening.OpeningInfo.GetOffsetedProfileCurveModelOfOpening(fOpening, FrameManager.Frame.CommonWallFrameInfo.FrameV, true, 0, 0, false, false),
                complexHeaderUpdater.AddOpeningLeftAndRightSideOffsets, ridge);
        }
    }
}
