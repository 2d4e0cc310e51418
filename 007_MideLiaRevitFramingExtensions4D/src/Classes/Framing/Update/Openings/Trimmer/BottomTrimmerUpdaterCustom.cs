using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public class BottomTrimmerUpdaterFactory
    {
        public static IUpdater Create(WallFramingManager frameManager, FramingHost frameHost,
                                      Document doc, TotalFrame totalWallFrame, FrameOpening fOpening, Level l,
                                      IProfileIntersectionProvider intersectManager)
        {
            return new BottomTrimmerUpdaterCustom(frameManager, fOpening, intersectManager);
        }
    }

    public partial class BottomTrimmerUpdaterCustom : BottomTrimmerUpdaterBase, IUpdater
    {
        public BottomTrimmerUpdaterCustom(WallFramingManager frameManager, FrameOpening fOpening,
                                          IProfileIntersectionProvider intersectManager)
            : base(frameManager, intersectManager, fOpening.OpeningInfo.OpeningUID,
                   new SharedSegmentAndSill(fOpening, frameManager.FrameHost.Document, frameManager.Frame.CommonWallFrameInfo.FrameV, frameManager.Frame.GetCurrentLayerWidth()))
        {
            _fOpening = fOpening;
        }

        /// <summary>
        /// The left and right bottom trimmers are updated separately. Each side is pushed inward,
        /// with the right side using the negated left-to-right direction.
        /// </summary>
        public void Update()
        {
            try
            {
                if (_fOpening?.BottomTrimmerStudsManager != null)
                {
                    Update(_fOpening.BottomTrimmerStudsManager.GetLeftSegment(),
                           _fOpening.OpeningSettings.CustomBottomTrimmerType.Left,
                           _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                           _fOpening.GetSideOffsetForBottomTrimmerLeft(_doc, _frame, true));
                    // The right side passes no third argument to its side-offset call, unlike the
                    // left side.
                    Update(_fOpening.BottomTrimmerStudsManager.GetRightSegment(),
                           _fOpening.OpeningSettings.CustomBottomTrimmerType.Right,
                           _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), _fOpening.GetSideOffsetForBottomTrimmerRight(_doc, _frame));
                }
            }
            catch
            {
            }
        }

        readonly FrameOpening _fOpening;
    }
}
