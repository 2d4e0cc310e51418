/*
 * Cuts a frame's top and bottom plates against its vertical segment beams, top plates first. For
 * each set of plates, the CutType in the plate settings decides what happens. Any type other than
 * BridgingElementCutsOtherElements first removes existing cuts between each plate and the
 * verticals. PlateCutterFactory then supplies a cutter, or returns null, in which case the plates
 * are only uncut. Each pass has its own catch, so an exception in the top plates does not stop the
 * bottom plates.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Cutters;
using MideLia.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.ElementUtils.CutUtils;
using MideLia.ElementUtils;
using MideLia.CollectionExtensions;
using A= MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    public class PlateCutter
    {
        private readonly TotalFrame _frame;

        private readonly Document _doc;

        /// <summary>
        /// Both plate passes use this uncutter, and it regenerates the document whenever it removes
        /// a cut.
        /// </summary>
        private ICutBeamsWithBeamEndCutter _unCutter = new BeamsUnCuter();

        public PlateCutter(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void Cut()
        {
            try
            {
                var fetchVerticalLinesAndBeamsSettings =GetFetchSettings();

                // Only the segment beams are kept, and the list is built once and reused for the
                // top and bottom plates.
                var vertical = _frame.GetVerticalLinesAndBeams(_doc, settings: fetchVerticalLinesAndBeamsSettings).Select(x => x.SegmentBeam).ToList();
                CutTopPlates(vertical);
                CutBottomPlates(vertical);
            }
            catch
            {// ignored
            }
        }

        private static FetchVerticalLinesAndBeamsSettings GetFetchSettings()
        {
            return FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings();
        }

        private void CutTopPlates(IEnumerable<FamilyInstance> vertical)
        {
            try
            {
                var top = _frame.GetAllTopPlateBeams(_doc);

                // With OtherElementsCutsBridgingElement, each top plate is first uncut from the
                // verticals and then CutBeamWithBeams is applied. With
                // BridgingElementCutsOtherElements, the uncut step is skipped and CutBeamsWithBeam
                // is applied.
                if (_frame.DefaultFrameInfo.TopPlateSettings.Settings.CutType != BridgingCutType.BridgingElementCutsOtherElements)
                {
                    top.ForEach(plate =>
                    {
                        _unCutter.Cut(plate, vertical);
                    });
                }

                var cutter = PlateCutterFactory.Create(_frame.DefaultFrameInfo.TopPlateSettings.Settings.CutType );

                if (cutter != null)
                {
                    top.ForEach(topPlate =>
                    {
                        cutter.Cut(topPlate, vertical);
                    });
                }
            }
            catch
            {// ignored
            }
        }

        private void CutBottomPlates(IEnumerable<FamilyInstance> vertical)
        {
            try
            {
                var bottom = _frame.GetAllBottomPlateBeams(_doc);
                // Follows the same sequence as the top plates, driven by the bottom plate
                // settings.
                if (_frame.DefaultFrameInfo.BottomPlateSettings.Settings.CutType != BridgingCutType.BridgingElementCutsOtherElements)
                {
                    bottom.ForEach(plate =>
                    {
                        _unCutter.Cut(plate, vertical);
                    });
                }

                var cutter = PlateCutterFactory.Create(_frame.DefaultFrameInfo.BottomPlateSettings.Settings.CutType);

                if (cutter != null)
                {
                    bottom.ForEach(topPlate =>
                    {
                        cutter.Cut(topPlate, vertical);
                    });
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
