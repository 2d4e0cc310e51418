using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using A = MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// The placement steps of studs made of a custom block (several members side by side for one
    /// stud position): the block's items, each stud's line between the top and bottom plates, the
    /// checks before placing, creation and parameters. StudCustomUpdater hands each step here.
    /// </summary>
    public class StudsUpdaterCustom
    {
        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly Document _doc;
        private readonly CustomConnectionBase _block;

        public StudsUpdaterCustom(WallFramingManager frameManager, CustomConnectionBase block)
        {
            _frameManager = frameManager;
            _frame = frameManager.Frame;
            _frameHost = frameManager.FrameHost;
            _doc = _frameHost.Document;
            _block = block;
        }

        /// <summary>
        /// The block's items laid out across the frame layer: along the frame's left-to-right axis,
        /// with the frame normal as the layer's depth direction.
        /// </summary>
        public List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            CustomJoinAnalyzer analyzer = new CustomJoinAnalyzer(_block, _frame.GetCurrentLayerWidth(), doc);
            return analyzer.AnalyzeT(XYZ.Zero, _frameHost.Fv.LeftToRight, _frameHost.Fv.Normal, _frameHost.Fv.Normal);
        }

        /// <summary>
        /// A stud is placed only with a symbol and when its line runs along the frame's vertical
        /// axis; a line drawn top-down is turned to run bottom-to-top like the other studs.
        /// </summary>
        public bool IsAllowedToPlace(ref A.IInsertLineData insertLine, FamilySymbol fs)
        {
            Line line = insertLine?.InsertLine;
            XYZ bottomToTop = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            if (fs == null || line == null || !VectorUtils.IsParallel(line.Direction, bottomToTop))
            {
                return false;
            }
            if (line.Direction.DotProduct(bottomToTop) < 0)
            {
                insertLine.InsertLine = Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(0));
            }
            return true;
        }

        /// <summary>
        /// The stud's cut length (its line less half the flange of the member at each end, when
        /// known) must exceed the minimal length of the frame's tool settings.
        /// </summary>
        public bool IsCutLengthValid(VerticalFrameSegment verticalSegment, A.IInsertLineData insertLine)
        {
            double cutLength = insertLine.InsertLine.Length;
            if (insertLine is A.CrippleInsertLineData withFlanges)
            {
                cutLength -= withFlanges.TopFlange / 2 + withFlanges.BottomFlange / 2;
            }
            return cutLength > _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.VerticalStud);
        }

        /// <summary>
        /// The segment's line between the plates it joins, with the UIDs of those plates; null when
        /// the segment gives no line.
        /// </summary>
        public A.IInsertLineData GetSegmentCenterLine(VerticalFrameSegment verticalSegment)
        {
            Line line = verticalSegment.GetInsertCurve(_frameManager.DatumPlane, _doc, _frame,
                uid => _frame.SearchTopProfileSegment(uid), uid => _frame.SearchBottomProfileSegment(uid));
            if (line == null)
            {
                return null;
            }
            return new A.CrippleInsertLineData(line)
            {
                TopUID = verticalSegment.TopUID,
                BottomUID = verticalSegment.BottomUID
            };
        }

        /// <summary>
        /// The item's line (the segment line already moved to the item) fitted between the top and
        /// bottom plates the segment joins: the same fitting as the segment line, along the moved
        /// line. The plate segments are given back for the parameters.
        /// </summary>
        public A.IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, A.IInsertLineData line,
            out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            joinsToTopSegment = _frame.SearchTopProfileSegment(verticalSegment.TopUID);
            joinsToBottomSegment = _frame.SearchBottomProfileSegment(verticalSegment.BottomUID);
            if (line?.InsertLine == null)
            {
                return null;
            }
            Line fitted = verticalSegment.GetInsertCurve(_frameManager.DatumPlane, line.InsertLine, _doc, _frame,
                uid => _frame.SearchTopProfileSegment(uid), uid => _frame.SearchBottomProfileSegment(uid));
            if (fitted == null)
            {
                return null;
            }
            line.InsertLine = fitted;
            return line;
        }

        /// <summary>
        /// The common stud parameters of the item and the plates it meets, and the frame side the
        /// stud stands on.
        /// </summary>
        public void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            if (beam != null)
            {
                StudCreatorUpdaterBase.UpdateParameters(_frameManager, beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb, false);
                VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
            }
        }

        public FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, A.IInsertLineData insertLine)
        {
            return _frame.GetCreateBeamData().CreateBeam(_frameHost.UniqueId, _doc, item.Symbol.Symbol, _frameManager.FrameHostLevel,
                insertLine.InsertLine, _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false);
        }
    }
}
