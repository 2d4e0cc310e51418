using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    /// <summary>
    /// Forms an opening's sill frame: the members that follow the bottom of the opening's profile,
    /// lengthened over the sides like a sill.
    /// </summary>
    public class SillFrameManager
    {
        protected readonly WallFramingManager FrameManager;
        protected readonly FrameOpening FOpening;

        public SillFrameManager(WallFramingManager frameManager, FrameOpening fOpening)
        {
            FrameManager = frameManager;
            FOpening = fOpening;
        }

        /// <summary>
        /// Makes the sill frame when the opening has none yet, then syncs its segments with the
        /// opening's profile and places their members.
        /// </summary>
        public void FormHeaderFrameProfile(FrameOpening fOpening, ComplexSillUpdater complexSillUpdater, RidgeBlock ridge)
        {
            if (fOpening.SillFrame == null)
            {
                fOpening.SillFrame = new OpeningHeaderFrame(fOpening.OpeningInfo.ProfileOfOpening, false);
            }

            complexSillUpdater.Update(fOpening.SillFrame, fOpening.OpeningInfo.GetOffsetedProfileCurveModelOfOpening(fOpening, FrameManager.Frame.CommonWallFrameInfo.FrameV, true, 0, 0, false, false),
                complexSillUpdater.AddOpeningLeftAndRightSideOffsets, ridge);
        }
    }
}
