/*
 * Maps a plate cut type to a cutter. BridgingElementCutsOtherElements gives CutBeamsWithBeam,
 * which passes the plate first and the verticals as targets. OtherElementsCutsBridgingElement
 * gives CutBeamWithBeams, which passes each vertical first with the plate as target.
 */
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
    public static class PlateCutterFactory
    {
        public static ICutBeamsWithBeamEndCutter Create(BridgingCutType cutType)
        {
            switch (cutType)
            {
                case BridgingCutType.BridgingElementCutsOtherElements:
                    return new CutBeamsWithBeam();

                case BridgingCutType.OtherElementsCutsBridgingElement:
                    return new CutBeamWithBeams();

                default:
                    // Every other cut type gets no cutter; PlateCutter checks for null and then
                    // only uncuts.
                    return null;
            }
        }
    }
}
