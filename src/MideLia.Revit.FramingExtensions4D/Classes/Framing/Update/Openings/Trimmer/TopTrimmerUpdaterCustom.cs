/*
 * Rebuilds the top trimmer studs above one opening from the custom join blocks set for its left
 * and right sides. For each side, the segment's framing beam slots are resized to the block's beam
 * count. The block is analyzed from the segment's offset start point, and each analyzed item gets
 * an insert line from the header up to the top plate. Each item then updates, creates or deletes
 * the beam in its slot of FramingBeamsMngr, and registers a kept beam with the opening overlay
 * manager. The item's rotation, row, slope and flange parameters are written to that beam.
 * Finally, the block's build-in-place settings are copied onto the segment's beams.
 */
using MideLia.ElementUtils;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Geometry;
using MideLia.Revit.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.GetData;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer
{
    public partial class TopTrimmerUpdaterCustom : IUpdater
    {
        /// <summary>
        /// These are taken from the framing manager once, at construction. The frame supplies the
        /// wall vectors and tool settings used throughout.
        /// </summary>
        protected readonly WallFramingManager _frameManager;
        protected readonly FramingHost _frameHost;
        protected readonly TotalFrame _frame;
        protected readonly Level _level;
        protected readonly Document _doc;
        protected readonly IProfileIntersectionProvider _intersectManager;
        private readonly FrameOpening _fOpening;

        public TopTrimmerUpdaterCustom(WallFramingManager frameManager, FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager)
        {
            _frameManager = frameManager;
            _frameHost = frameManager.FrameHost;
            _frame = frameManager.Frame;
            _level = frameManager.FrameHostLevel;
            _doc = frameManager.FrameHost.Document;
            _intersectManager = intersectManager;
            _fOpening = fOpening;
        }

        /// <summary>
        /// Updates the left and right top trimmer segments of one opening. Any exception is
        /// swallowed; a failure on the left side does not stop the right one.
        /// </summary>
        public void Update()
        {
            try
            {
                if (_fOpening?.TopTrimmerStudsManager != null)
                {
                    var segment = _fOpening.TopTrimmerStudsManager.GetLeftSegment();

                    try
                    {
                        // The two sides use opposite push vectors, so the same block analysis
                        // mirrors from left to right.
                        this.Update(segment, _fOpening.OpeningSettings.CustomTopTrimmerType.Left,
                            _frame.CommonWallFrameInfo.FrameV.LeftToRight,
                            _fOpening.GetSideOffsetForTopTrimmerLeft(_doc, _frame));
                    }
                    catch
                    {
                    }

                    segment = _fOpening.TopTrimmerStudsManager.GetRightSegment();

                    // The right side has no inner try. An exception here is caught by the outer
                    // block.
                    this.Update(segment, _fOpening.OpeningSettings.CustomTopTrimmerType.Right,
                        _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(),
                        _fOpening.GetSideOffsetForTopTrimmerRight(_doc, _frame));
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Rebuilds the top trimmers of one side of the opening from the block: one stud per item,
        /// standing offset from the side's segment against the push vector and stepped along it
        /// by the item's place in the block.
        /// </summary>
        public void Update(VerticalFrameSegment segment, CustomConnectionBase block, XYZ pushVector, double offset)
        {
            // If the profile curve or the block is missing, the side is left untouched, beams
            // included.
            if (segment?.ProfileCurve == null || block == null)
            {
                return;
            }

            string openingUid = _fOpening.OpeningInfo.OpeningUID;
            var openingHeader = new SharedSegmentAndHeader(_fOpening, _doc, _frame);
            // Resizing first makes FramingBeams hold one slot per counted beam. totalCounter below
            // indexes those slots in item order.
            UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, block.Definition.GetTotalBeamCount(), _doc);

            // The offset is applied against the push vector. Example: offset 0.5 with push (1,0,0)
            // moves both ends by (-0.5,0,0).
            var offsetVector = pushVector.Negate() * offset;
            var topStartPoint = segment.ProfileCurve.GetStartPoint().Add(offsetVector);
            var topEndPoint = segment.ProfileCurve.GetEndPoint().Add(offsetVector);
            var bottomToTop = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            // Each analyzed item carries TranslationFromZeroXAxis. It is added to both ends so
            // every stud stands at its own place in the block.
            var analyzed = new CustomJoinAnalyzer(block, _frameManager).AnalyzeT(topStartPoint, pushVector,
                _frame.CommonWallFrameInfo.FrameV.Normal, _frame.CommonWallFrameInfo.FrameV.Normal);

            int totalCounter = 0;
            foreach (var item in analyzed)
            {
                var insertLine = GetTopTrimmerInsertLine(segment, openingHeader, openingUid, topEndPoint.Add(item.TranslationFromZeroXAxis),
                    bottomToTop, totalCounter, topStartPoint.Add(item.TranslationFromZeroXAxis), out var point, out var headerExists,
                    out var bottomFlange, out var topFlange);
                double elementCutLength = insertLine.Length - bottomFlange / 2 - topFlange / 2;
                // A cut below the minimal distance for a top trimmer makes the per-item Update
                // delete or skip the beam.
                bool cutLengthTooLow = elementCutLength < _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(Mark.StudType.TopTrimmerStud);
                Update(segment, totalCounter, cutLengthTooLow, insertLine.Direction, bottomToTop, headerExists, insertLine, item, point,
                    openingUid, elementCutLength, openingHeader);
                totalCounter++;
            }

            // This runs after all items, so the settings land on the final set of beams.
            CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, block);
        }

        /// <summary>
        /// The line of a top trimmer: from the top of the header's members (at the point straight
        /// under the given start) up to the top plate, with the top plate met (point), whether the
        /// header exists, and the flanges met at the bottom (the last header member) and at the
        /// top. Without a header below, the given start and end are used as they are.
        /// </summary>
        protected Line GetTopTrimmerInsertLine(VerticalFrameSegment segment, SharedSegmentAndHeader openingHeader, string openingUid,
            XYZ insertCurveEnd, XYZ frameBottomToTop, int totalCounter, XYZ insertCurveStart, out PointAndElement point,
            out bool headerExists, out double bottomFlange, out double topFlange)
        {
            return GetTopTrimmerLine(_frame, _doc, _intersectManager, _fOpening, openingHeader, openingUid, insertCurveStart,
                insertCurveEnd, frameBottomToTop, out point, out headerExists, out bottomFlange, out topFlange);
        }

        internal static Line GetTopTrimmerLine(TotalFrame frame, Document doc, IProfileIntersectionProvider intersectManager,
            FrameOpening fOpening, SharedSegmentAndHeader openingHeader, string openingUid, XYZ start, XYZ end, XYZ frameBottomToTop,
            out PointAndElement point, out bool headerExists, out double bottomFlange, out double topFlange)
        {
            point = null;
            bottomFlange = 0;
            topFlange = 0;
            // All outputs are reset first, so the early returns leave point null and both flanges
            // zero. A header counts only when it reports that it exists in the document.
            headerExists = openingHeader?.Header != null && openingHeader.Header.HeaderExists(doc);

            XYZ position = start;
            // The top cripple line provider supplies the line up to the top plate. position is
            // passed by ref, and the provider may move it.
            var lineProvider = new TopCrippleInsertLineProvider(frame, doc, openingHeader, OpeningUpdater.OverlayManagerSingelton,
                intersectManager, openingUid, fOpening, TopBottomPlates.CreateUpdate.Common.PlateFrameExtensionUtils.GetTop_Plate_h(frame));
            var data = lineProvider.GetTopCrippleInsertLineData(ref position);
            if (data?.InsertLine == null)
            {
                return LineUtils.NewLineBound(start, end);
            }

            XYZ bottom = data.InsertLine.GetEndPoint(0);
            XYZ top = data.InsertLine.GetEndPoint(1);
            if (headerExists)
            {
                // The bottom is raised by the header's offset for a top trimmer. The same call
                // sets bottomFlange.
                bottom = bottom + frameBottomToTop * openingHeader.GetBottomOffsetForTopTrimmer(0, out bottomFlange);
            }

            // If the raised bottom reaches or passes the top, the start-to-end line is used, but
            // bottomFlange keeps the header's value. Example: top at z=10 and raised bottom at
            // z=10.5 give a dot product of -0.5.
            if ((top - bottom).DotProduct(frameBottomToTop) <= 0)
            {
                return LineUtils.NewLineBound(start, end);
            }

            point = data.TopIntersectCustom;
            topFlange = data.TopFlange;
            return LineUtils.NewLineBound(bottom, top);
        }

        protected void Update(
            VerticalFrameSegment segment, int totalCounter, bool skip, XYZ inserCurveVec,
            XYZ frameBottomToTopVector,
            bool headerExists, Line insertLine, CustomJoinItemAnalyzed item,
            PointAndElement topIntersectCustom,
            string openingUid, double elementCutLength, SharedSegmentAndHeader header = null)
        {
            // The slot at totalCounter must exist after the resize. Its beam is null when it has
            // not been created yet.
            var beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].GetBeam(_doc);
            // A locked beam is left as it is and is not registered with the overlay manager.
            if (BeamCreator.IsBeamLocked(beam)) return;
            // A beam is kept only when the cut is long enough, the line runs along bottom-to-top,
            // a header exists, and the overlay manager allows the element. Without a header, the
            // beam is always deleted or not created. CanAddElement is called only when the first
            // part is true.
            if (((!skip && inserCurveVec.IsAlmostEqualTo(frameBottomToTopVector)) & headerExists) &&
                OpeningUpdater.OverlayManagerSingelton.CanAddElement((Curve)insertLine, item.Symbol.Symbol,
                    topIntersectCustom,
                    Mark.StudType.TopTrimmerStud, openingUid, _frame.Get180()))
            {
                var disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                if (beam != null)
                    beam.AssignLocationCurve(insertLine, item.Symbol.Symbol,
                        segment.ProfileCurve.FramingBeamsMngr,
                        disallowJoins);
                else
                {
                    // A new beam replaces the slot's FramingBeam, which is built from the previous
                    // entry.
                    beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), 
                        _frameHost.UniqueId,_doc, item.Symbol.Symbol, _level, insertLine,
                        disallowJoins, false, openingUid);
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new FramingBeam(beam,
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter],
                        "");
                }

                UpdateParameters(segment, beam, totalCounter, item, header);
            }
            else if (beam != null)
            {
                beam.DeleteElement();
                beam = null;
            }

            // Every kept or created beam is registered under the opening uid and segment tag. A
            // beam shorter than MinimalTopTrimmerCutLength is also marked out; this limit is
            // separate from the deletion check above.
            if (beam != null)
            {
                OpeningUpdater.OverlayManagerSingelton.Add(beam, Mark.StudType.TopTrimmerStud, openingUid,
                    segment.TMP_TAG);
                if (elementCutLength < _frame.CommonWallFrameInfo.ToolsSettings.MinimalTopTrimmerCutLength)
                    OpeningUpdater.OverlayManagerSingelton.AddElementToMarkOut(beam);
            }
        }


        protected void UpdateParameters(VerticalFrameSegment segment, Element beam, int totalCounter,
            CustomJoinItemAnalyzed item, SharedSegmentAndHeader header = null)
        {
            if (beam != null)
            {
                beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData());
                bool beam180turnReflect = false;
                // Rotate90 items turn about the wall-core normal, through UtilsWallPlus in wall
                // mode or the Revit rotation otherwise, and beam180turnReflect stays false. Other
                // items use the frame's side rotation, which returns the flag.
                if (item.Item.JoinItemDefinition.Rotate90)
                {
                    var wallCoreN = _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal.Negate();
                    if (GLOBAL_STATE.IsWall())
                    {
                        UtilsWallPlus.RotateBeamY(_frame.Get180(), null, beam,
                            item.Item.JoinItemDefinition.Rotate180, wallCoreN);
                    }
                    else
                    {
                        CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(),
                            beam as FamilyInstance, wallCoreN.Negate(),
                            item.Item.JoinItemDefinition.Rotate180, null);
                    }
                }
                else
                {
                    beam180turnReflect =
                        _frame.RotateByRightSideRotateType(beam as FamilyInstance, segment.Side,
                            item.Item.JoinItemDefinition.Rotate180);
                }

                CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                BeamCreator.SetRotatedParametersSpecialCase180(beam, item);
                // The reflect flag is passed on so the roof slope is written for the beam as it
                // was turned.
                BeamCreator.SetRoofSlope(beam, segment, _frame, ExtendEndsData.GetDefault(), true, true, null, null,
                    beam180turnReflect);
                // A header is built here only when the caller passed none.
                header = header ?? new SharedSegmentAndHeader(_fOpening, _doc, _frame);
                OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(header, beam,
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter],
                    _frame, true);
                
                // Allow beam settings undo for the case, when bBeam180turnReflect was changed without forcing a total update, 
                // because this parameter is not taken as a part of user settings hash 
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter].SetSetting("setTopBottomSlopeWithMinusSign",
                    beam180turnReflect);
                // The side value is written only when the tool setting asks for it.
                if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
                    VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
              
            }
        }
    }
}
