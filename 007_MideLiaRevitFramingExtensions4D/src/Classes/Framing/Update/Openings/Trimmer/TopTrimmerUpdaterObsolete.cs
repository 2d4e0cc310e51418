using MideLia.Geometry;
using MideLia.Revit.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using Autodesk.Revit.DB;
using ConnectsToTopBottomProfileHelper = MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.ConnectsToTopBottomProfileHelper;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public partial class TopTrimmerUpdaterObsolete : IUpdater
    {
        /// <summary>
        /// A static-entry variant that takes its dependencies explicitly rather than from a
        /// WallFramingManager.
        /// </summary>
        private readonly FramingHost _frameHost;
        private readonly Document _doc;
        private readonly TotalFrame _totalWallFrame;
        private readonly FrameOpening _fOpening;
        private readonly FamilySymbolAndDimensionData _fs;
        private readonly Level _l;
        private readonly IProfileIntersectionProvider _intersectManager;

        public TopTrimmerUpdaterObsolete(FramingHost frameHost, Document doc, TotalFrame totalWallFrame,
            FrameOpening fOpening, FamilySymbolAndDimensionData fs, Level l, IProfileIntersectionProvider intersectManager)
        {
            _frameHost = frameHost;
            _doc = doc;
            _totalWallFrame = totalWallFrame;
            _fOpening = fOpening;
            _fs = fs;
            _l = l;
            _intersectManager = intersectManager;
        }

        public void Update()
        {
            CreateUpdateTopTrimmerStuds(_frameHost, _doc, _totalWallFrame, _fOpening, _fs, _l, _intersectManager);
        }

        /// <summary>
        /// Left studs are inserted along the frame's start-to-end direction and right studs along
        /// end-to-start, each with its own count and side offset. Exceptions are swallowed, so a
        /// failure on the left side also skips the right side.
        /// </summary>
        public static void CreateUpdateTopTrimmerStuds(FramingHost frameHost, Document doc, TotalFrame totalWallFrame,
            FrameOpening fOpening, FamilySymbolAndDimensionData fs, Level l, IProfileIntersectionProvider intersectManager)
        {
            try
            {
                if (fOpening?.TopTrimmerStudsManager != null)
                {
                    var segment = fOpening.TopTrimmerStudsManager.GetLeftSegment();
                    var insertVector = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                    // The left count comes from GetSingularCount while the right uses CountRight,
                    // so the two sides may take their counts by different rules.
                    var count = fOpening.TopTrimmerStudsManager.GetSingularCount();

                    CreateUpdateTopTrimmerBySide(frameHost, doc, fs, l, count, segment, insertVector,
                        totalWallFrame, fOpening, fOpening.GetSideOffsetForTopTrimmerLeft(doc, totalWallFrame), intersectManager);

                    segment = fOpening.TopTrimmerStudsManager.GetRightSegment();
                    insertVector = totalWallFrame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                    count = fOpening.TopTrimmerStudsManager.CountRight;

                    CreateUpdateTopTrimmerBySide(frameHost, doc, fs, l, count, segment, insertVector,
                        totalWallFrame, fOpening,  fOpening.GetSideOffsetForTopTrimmerRight(doc, totalWallFrame), intersectManager);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
