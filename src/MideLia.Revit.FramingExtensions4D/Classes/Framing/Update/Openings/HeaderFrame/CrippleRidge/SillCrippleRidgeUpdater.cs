/*
 * Runs the base cripple-ridge flow on an opening's sill frame through the four hooks. It points
 * the direction down, so the base peak test picks the low points where a falling segment meets a
 * rising one. Each cripple ends short of the profile's bottom edge by the bottom plates height,
 * and its beam is checked and registered as a bottom cripple.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame.CrippleRidge
{
    /// <summary>
    /// The cripple ridges of an opening's sill frame: one cripple at each low point of the sill
    /// frame, reaching down to the bottom plates.
    /// </summary>
    public class SillCrippleRidgeUpdater : CrippleRidgeUpdater
    {
        /// <summary>
        /// The sill updater is the source of the first-member curves that the base uses to find
        /// each low point.
        /// </summary>
        public SillCrippleRidgeUpdater(WallFramingManager frameManager, FrameOpening fOpening, ComplexSillUpdater complexSillUpdater,
            OpeningOverlayManager overlayManager, FamilySymbol symbol)
            : base(frameManager, fOpening, complexSillUpdater, overlayManager, symbol)
        {
        }

        protected override OpeningHeaderFrame GetHeaderFrame()
        {
            return FOpening.SillFrame;
        }

        protected override XYZ GetDirection()
        {
            return FrameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate();
        }

        protected override double GetPlatesHeight()
        {
            return FrameManager.Frame.GetBottom_Plate_h();
        }

        protected override StudType GetStudType()
        {
            return StudType.BottomCripleStud;
        }
    }
}
