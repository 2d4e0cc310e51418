using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.WorkshopDrawings.Model;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    /// <summary>
    /// Lays out the two arrays (row sets) of one nogging manager: where each row of an array lies
    /// over the frame height, the nogging pieces of each row between the frame members, and the
    /// members placed on the pieces.
    /// </summary>
    public class TwoArrayNoggingsManager
    {
        protected readonly NoggingsManager _nm;
        protected readonly FramingHost _frameHost;
        protected readonly FramePolygon _framePolygon;
        protected readonly TotalFrame _frame;
        protected readonly ConfigurationType _ct;
        protected readonly Document _doc;

        protected List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();
        protected List<OrientedXYZBox> _openingBoxesRealHeight = new List<OrientedXYZBox>();
        protected WallFramingManager _frameManager;
        protected FrameDatumPlane _datumPlane;
        protected FrameAsCurveModel _frameCurveModel;
        protected CalculatedOutterProfile _calculated;
        protected CalculatedOutterProfile _calculatedForCrossTopBottomToStudCheck;
        protected double _blockingB;

        public TwoArrayNoggingsManager(NoggingsManager nm, FramingHost frameHost, FramePolygon framePolygon,
            TotalFrame frame, ConfigurationType ct)
        {
            _nm = nm;
            _frameHost = frameHost;
            _framePolygon = framePolygon;
            _frame = frame;
            _ct = ct;
            _doc = frameHost?.Document;
        }

        /// <summary>
        /// The nogging settings of the manager.
        /// </summary>
        public NoggingInfo Settings => _nm.Settings.Settings;

        /// <summary>
        /// The nogging manager whose arrays are laid out.
        /// </summary>
        public NoggingsManager NoggingsManager => _nm;

        /// <summary>
        /// Reads the frame model the rows are intersected with: the frame members as curves, the
        /// opening boxes and the width of the nogging across the row.
        /// </summary>
        public void InitData(HostObjectProfileInLayer wallsProfile, List<OrientedXYZBox> openingBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight, WallFramingManager frameManager, FramingUpdater framingUpdater)
        {
            _frameManager = frameManager;
            _datumPlane = frameManager.DatumPlane;
            _openingBoxes = openingBoxes ?? new List<OrientedXYZBox>();
            _openingBoxesRealHeight = openingBoxesRealHeight ?? _openingBoxes;

            bool applyBridging = NoggingsUpdater.IsSplitingStuds(_frame, Settings);
            _frameCurveModel = new FrameAsCurveModel(Settings, _doc, _frame, _datumPlane, frameManager, framingUpdater,
                applyBridging);
            _calculated = _frameCurveModel.GetCalculated();
            _calculatedForCrossTopBottomToStudCheck = _frameCurveModel.GetCalculated(true);

            var symbol = _doc.GetElement(Settings.TypeUID) as FamilySymbol;
            _blockingB = symbol == null
                ? Settings.Width
                : BlockingUpdater.GetBolckingSideWidth(_frameHost.ParentHost, symbol, Settings, _ct);
        }

        /// <summary>
        /// The settings of array 1 or 2.
        /// </summary>
        public ArrayNoggings GetArraySettings(int arrayIndex)
        {
            return arrayIndex == 1 ? Settings.Array1 : Settings.Array2;
        }

        /// <summary>
        /// Lays out the rows of the array and keeps the pieces in the manager (array 1 in Noggings,
        /// array 2 in Noggings2).
        /// </summary>
        public List<HorizontalFrameSegment> CalculateArrayNoggings(int arrayIndex)
        {
            var array = GetArraySettings(arrayIndex);
            var noggings = new List<HorizontalFrameSegment>();
            if (array != null && array.ArrayDirection != ArrayFromTopBottom.None && _calculated != null)
            {
                AddArrayNoggings(array, noggings);
            }

            if (arrayIndex == 1)
            {
                _nm.Noggings = noggings;
            }
            else
            {
                _nm.Noggings2 = noggings;
            }
            return noggings;
        }

        /// <summary>
        /// Lays out the rows of the array and places the nogging members: each piece gets the
        /// members of the nogging block (the block's items laid beside the piece's line), reusing
        /// the beams the piece at the same place had; members are fitted and their parameters set
        /// by the nogging parameter updater. Pieces no longer laid out lose their beams.
        /// </summary>
        public List<HorizontalFrameSegment> CreateUpdateArray(int arrayIndex, FamilySymbol verticalSymbol,
            bool isCutOpenings, List<OrientedBoundingBoxFromElements> protectionBoxes)
        {
            var previous = (arrayIndex == 1 ? _nm.Noggings : _nm.Noggings2) ?? new List<HorizontalFrameSegment>();
            var noggings = CalculateArrayNoggings(arrayIndex);
            var block = _nm.Settings.Block?.Block;

            if (block?.Definition != null && noggings.Any())
            {
                var array = GetArraySettings(arrayIndex);
                var parametersUpdater = new NoggingParametersUpdater(_frameManager, Settings, verticalSymbol, isCutOpenings,
                    protectionBoxes ?? new List<OrientedBoundingBoxFromElements>());
                var sideBoxes = Settings.StudsType == StudType.VerticalFreeNoggingStud
                    ? OrientedBoundingBoxFromElements.GetWallEndBoxes(_frame, _doc)
                    : new List<OrientedBoundingBoxFromElements>();
                bool disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
                bool setLeftRight = _ct.IsSidingConfiguration();
                bool isRight = setLeftRight && _frame.LayerInfo != null && _frame.LayerInfo.IsExteriorFromCore;
                bool isLeft = setLeftRight && _frame.LayerInfo != null && !_frame.LayerInfo.IsExteriorFromCore;
                int maxRow = noggings.Max(x => x.RowNumber);
                int beamCount = block.Definition.GetTotalBeamCount();

                for (int i = 0; i < noggings.Count; i++)
                {
                    var segment = noggings[i];
                    if (i < previous.Count && previous[i]?.ProfileCurve?.FramingBeamsMngr != null)
                    {
                        segment.ProfileCurve.FramingBeamsMngr = previous[i].ProfileCurve.FramingBeamsMngr;
                    }
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, beamCount, _doc);
                    CreateUpdateSegmentBeams(segment, block, array, parametersUpdater, sideBoxes, disallowJoins,
                        setLeftRight, isLeft, isRight, maxRow);
                }
            }

            for (int i = block?.Definition != null ? noggings.Count : 0; i < previous.Count; i++)
            {
                previous[i]?.ProfileCurve?.RemoveAllBeams(_doc);
            }
            return noggings;
        }

        private void CreateUpdateSegmentBeams(HorizontalFrameSegment segment, CustomConnectionBase block, ArrayNoggings array,
            NoggingParametersUpdater parametersUpdater, List<OrientedBoundingBoxFromElements> sideBoxes, bool disallowJoins,
            bool setLeftRight, bool isLeft, bool isRight, int maxRow)
        {
            Line line = segment.ProfileCurve.GetLine();
            // The block's items are laid beside the piece across it in the frame plane, upwards.
            XYZ across = _datumPlane.Normal.CrossProduct(line.Direction).Normalize();
            if (across.DotProduct(_datumPlane.BottomToTop) < 0)
            {
                across = across.Negate();
            }
            var items = new CustomJoinAnalyzer(block, _frame.GetCurrentLayerWidth(), _doc)
                .AnalyzeT(line.GetEndPoint(0), across, _datumPlane.Normal, _datumPlane.Normal);

            var framingBeams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
            for (int index = 0; index < items.Count && index < framingBeams.Count; index++)
            {
                var item = items[index];
                Curve insertCurve = line.CreateTransformed(
                    Transform.CreateTranslation(item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis));
                var framingBeam = framingBeams[index];
                var beam = framingBeam?.GetBeam(_doc) as FamilyInstance;
                if (BeamCreator.IsBeamLocked(beam))
                {
                    continue;
                }
                if (beam != null)
                {
                    beam.AssignLocationCurve(insertCurve, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                }
                else
                {
                    beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, item.Symbol.Symbol,
                        _frameManager.FrameHostLevel, insertCurve, disallowJoins);
                    framingBeam = framingBeam == null ? new FramingBeam(beam) : new FramingBeam(beam, framingBeam);
                    framingBeams[index] = framingBeam;
                }
                parametersUpdater.UpdateSetParametersValues(item, array, beam, framingBeam, sideBoxes, segment, true,
                    setLeftRight, isLeft, isRight, insertCurve, maxRow);
            }
        }

        /// <summary>
        /// Plain rows: every row runs from the frame's left to its right, the rows step over the
        /// frame height.
        /// </summary>
        protected virtual void AddArrayNoggings(ArrayNoggings array, List<HorizontalFrameSegment> noggings)
        {
            XYZ leftToRight = _datumPlane.LeftToRight;
            XYZ bottomToTop = _datumPlane.BottomToTop;
            var points = _framePolygon?.Points ?? new List<XYZ>();
            if (points.Count == 0)
            {
                return;
            }

            XYZ origin = points[0];
            XYZ lowest = points.OrderBy(x => (x - origin).DotProduct(bottomToTop)).First();
            XYZ highest = points.OrderBy(x => (x - origin).DotProduct(bottomToTop)).Last();
            double height = (highest - lowest).DotProduct(bottomToTop);

            bool fromTop = IsFromTop(array.ArrayDirection);
            XYZ arrayDirection = fromTop ? bottomToTop.Negate() : bottomToTop;
            XYZ start = fromTop ? lowest + bottomToTop * height : lowest;
            XYZ end = fromTop ? lowest : lowest + bottomToTop * height;

            var limits = new ArrayNoggingsLimits
            {
                ArrayDirection = arrayDirection,
                MaxPoint = end,
                NoggingLeftToRightDirection = leftToRight,
                LimitIsFromStartToEnd = true
            };

            double plateWidth = GetPlateWidth(fromTop);
            AddRows(array, noggings, limits, start, height, plateWidth, leftToRight, null);
        }

        /// <summary>
        /// Places the rows of the array from <paramref name="start"/> along the limits' array
        /// direction over <paramref name="length"/>; each row's pieces are found by intersecting a
        /// line along <paramref name="noggingDirection"/> with the frame members.
        /// </summary>
        protected void AddRows(ArrayNoggings array, List<HorizontalFrameSegment> noggings, ArrayNoggingsLimits limits,
            XYZ start, double length, double plateWidth, XYZ noggingDirection, TwoBoundingPlanes validRange)
        {
            var tspPlane = Plane.CreateByNormalAndOrigin(noggingDirection, start);
            int number = noggings.Count + 1;
            // Rows are counted from the end the array is laid from (the first row is 1), the same
            // on every run of rows.
            int rowNumber = 0;

            foreach (double offset in GetRowOffsets(array, length, plateWidth))
            {
                XYZ measuringPoint = start + limits.ArrayDirection * offset;
                number = BlockingUpdater.TryAddNogging(_datumPlane, _framePolygon, array.Spacing, _doc, Settings,
                    noggingDirection, _openingBoxes, _openingBoxesRealHeight, _calculated, noggings, _blockingB, limits,
                    tspPlane, measuringPoint, number, _frame, 0, _frameCurveModel,
                    _calculatedForCrossTopBottomToStudCheck, array.Spacing <= 0, Settings.UseShortNoggings,
                    _datumPlane.BottomToTop, ref rowNumber, false, validRange);
            }
        }

        /// <summary>
        /// Distances of the row centres from the end the array is laid from, all within
        /// <paramref name="length"/>. The first row lies at the array offset (against the plate
        /// side when attached: the plate width plus half the nogging width); each next row a
        /// spacing further. With a row count the array has that many rows; without one it fills
        /// the length. From the middle the rows are centred on the middle of the length.
        /// </summary>
        public List<double> GetRowOffsets(ArrayNoggings array, double length, double plateWidth)
        {
            var offsets = new List<double>();
            double spacing = array.Spacing;
            double first = array.AttachToTopBottomPlateSide ? plateWidth + _blockingB / 2 : array.Offset;

            int count = array.Number;
            if (count <= 0)
            {
                count = spacing > 0 ? (int)Math.Floor((length - first) / spacing) + 1 : 1;
            }
            if (array.ArrayDirection == ArrayFromTopBottom.FromMiddle)
            {
                first = length / 2 + array.Offset - spacing * (count - 1) / 2;
            }

            for (int i = 0; i < count; i++)
            {
                if (i > 0 && spacing <= 0)
                {
                    break;
                }
                double offset = first + i * spacing;
                if (offset < 0 || offset > length)
                {
                    continue;
                }
                offsets.Add(offset);
            }
            return offsets;
        }

        protected static bool IsFromTop(ArrayFromTopBottom direction)
        {
            return direction == ArrayFromTopBottom.FromTop ||
                   direction == ArrayFromTopBottom.FromHigherElementInPairFromTop;
        }

        /// <summary>
        /// Width of the plate the array is laid from (top plate for arrays from the top).
        /// </summary>
        protected double GetPlateWidth(bool top)
        {
            var symbols = _frameManager?.FramingSymbols;
            if (symbols == null)
            {
                return 0;
            }
            return top ? symbols.TopPlateSymbol?.B ?? 0 : symbols.BottomPlateSymbol?.B ?? 0;
        }
    }
}
