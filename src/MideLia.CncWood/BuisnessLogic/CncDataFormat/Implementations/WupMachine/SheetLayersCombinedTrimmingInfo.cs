using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;

namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// The trimming of one sheathing layer after joining equal cuts with the following layers:
    /// for each trim category the loops of curves to cut, each curve with the layers it goes
    /// through. A category that is switched off or empty stays null.
    /// </summary>
    public class SheetLayersCombinedTrimmingInfo
    {
        public LayerType LayerType { get; set; }

        public Plane LayerPlane { get; set; }

        public HostLayer Layer { get; set; }

        public ParsedLayerPaneling PanelingLayer { get; set; }

        public FrameAnalyzerConfiguration LayerConfiguration { get; set; }

        public List<List<CurveAndLayers>> LeftSidesCurves { get; set; }

        public List<List<CurveAndLayers>> RightSidesCurves { get; set; }

        public List<List<CurveAndLayers>> BottomSideCurves { get; set; }

        public List<List<CurveAndLayers>> TopSideCurves { get; set; }

        public List<List<CurveAndLayers>> InnerSideLoopsCurves { get; set; }

        public List<List<CurveAndLayers>> InnerLoopsCurves { get; set; }

        public List<List<CurveAndLayers>> RoundLoopsCurves { get; set; }

        public List<List<CurveAndLayers>> InternalCurves { get; set; }
    }
}
