/*
 * Models one framed opening in a host layer and all the framing members around it. A constructor
 * takes a hosted element, a Revit Opening or a profile outline. It picks default opening settings
 * by the opening's width, builds FrameOpeningInfo, and then InitOpening creates the header, top
 * support header, header and sill frames, sill, and the king, trimmer, top/bottom trimmer and
 * cripple managers from side lines cut at the header. UpdateInfo later rebuilds FrameOpeningInfo,
 * and UpdateInfoBase moves every member onto the new curves. Getters collect placed beams from the
 * managers and, when JoinedOpening has members, from the join; offset helpers derive distances
 * from stud widths and host slope.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using MideLia.ElementUtils;
using MideLia.ElementUtils.SystemOpeningUtils;
using MideLia.Revit.WPFStyles;
using MideLia.Revit.WPFStyles.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Walls;
using MideLia.Revit.Extentions;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.Extentions.Utilities;
using MideLia.BimCore.CommonControls.ControlWindow.CropForm;
using MideLia.Revit.Extentions.Delegates;
using MideLia.Revit.Extentions.Utilities.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Geometry;
using MideLia.Geometry.DataClasses;
using MideLia.Geometry.Comparers;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CopyPaste;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Createtion;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using MideLia.Utilities;
using MideLia.Utilities.GenericUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.CommonControls.ControlWindow.SelectionForm;
using MideLia.CollectionExtensions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Trusses;
using MideLia.Revit.FramingExtensions4D.Classes.Opening.CreateOpening;
using MideLia.Revit.FramingExtensions4D.Classes.UpdateFraming;
using System.Runtime.CompilerServices;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.GeometryAnalyzer.GeometryAnalyzerService;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Exceptions;
using MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData;
using MideLia.BimCore.CommonControls.CommonWindows.ControlWindow.SelectionForm;
using MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData.Roles;
using MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData.Roles.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData.Roles.Generations;
using MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData.Roles.Stats;
using MideLia.Utilities.StringUtilities;
using MideLia.Revit.FramingExtensions4D.Classes.VisualUi.Types.ExportToBimDepot;
using MideLia.Revit.FramingExtensions4D.Classes.VisualUi.Types.ExportToBimDepot.ServiceTypes;
using System.Windows;
using System.Windows.Controls;
using Pen = System.Drawing.Pen;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using System.Windows.Media.TextFormatting;
using MideLia.Revit.FramingExtensions4D.Classes.UpdateFraming.Framers;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer.Segments;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// One framed opening in a wall layer: owns the king, trimmer, top/bottom trimmer and cripple
    /// managers plus header, top support header, header/sill frames and sill, and aggregates their
    /// beams. When JoinedOpening is populated, queries also walk the joined openings.
    /// </summary>
    public class FrameOpening
    {
        /// <summary>
        /// Set by each non-default constructor from the opening's or host's document and left null
        /// by the parameterless one. The OpeningSettings getter passes it to OpeningInfo.GetOpening
        /// when settings have to be loaded lazily.
        /// </summary>
        private Document _doc;
        /// <summary>
        /// На будущее, если нужно будет привязать проем к внешнему проему (например двери из библиотеки),
        /// То тогда ищем проем по уникальному ID элемента.
        /// </summary>
        private string _UID;
        /// <summary>
        /// Stays empty unless InitOpening receives a FrameInfoOpeningConfig and copies its
        /// ConfigurationName; any other settings type leaves the empty string.
        /// </summary>
        private string _initialConfigurationName = "";

        /// <summary>
        /// Starts as an empty info so OpeningInfo is non-null on a fresh object. Constructors and
        /// every UpdateInfo path assign a whole new FrameOpeningInfo, so a reference taken earlier
        /// keeps pointing at the old object.
        /// </summary>
        private FrameOpeningInfo _openingInfo = new FrameOpeningInfo();
        /// <summary>
        /// The vertical managers stay null until InitOpening runs, so every getter below
        /// null-checks them before use, except UpdateInfoBase for the king manager.
        /// </summary>
        private KingStudManager _kingStudsManager;
        private MainTrimmerStudManager _trimmerStudsManager;
        private TopTrimmerStudManager _topTrimmerStudsManager;
        private BottomTrimmerStudManager _bottomTrimmerStudsManager;
        /// <summary>
        /// A default sill exists from the start, so HasSills reports true even before InitOpening
        /// has replaced it with a sill on the opening's bottom line.
        /// </summary>
        private OpeningSill _openingSill = new OpeningSill();

        /// <summary>
        /// Default header so OpeningHeader is non-null on a serialised or fresh object; InitOpening
        /// replaces it with one placed on the opening's top line.
        /// </summary>
        private OpeningHeader _openingHeader = new OpeningHeader();
        /// <summary>
        /// Built with null curve and symbol so the field is non-null before InitOpening replaces it
        /// with a real header.
        /// </summary>
        private OpeningHeader _topSupportHeader = new OpeningHeader(null, null) { HeaderType = OpeningHeaderType.L0Y0X0Y1Z };
        /// <summary>
        /// Both frames are replaced in InitOpening by frames built from ProfileOfOpening; the
        /// header frame gets true and the sill frame false as the second argument.
        /// </summary>
        private OpeningHeaderFrame _headerFrame = new OpeningHeaderFrame();
        private OpeningHeaderFrame _sillFrame = new OpeningHeaderFrame();
        
        
        /// <summary>
        /// Backing field for BottomCrippleStudsManager; assigned only at the end of InitOpening.
        /// </summary>
        private CrippleStudManager _bottomCrippleStudsManager;
        /// <summary>
        /// Set by the outline constructor and rebuilt by the profile branch of UpdateInfo; the
        /// public property is excluded from XML serialisation.
        /// </summary>
        private ExtendedOutline _openingOutline;


        /// <summary>
        /// A null value makes the OpeningSettings getter load defaults from the current
        /// configuration on first read.
        /// </summary>
        private DefaultOpeningFrameInfoBase _openingSettings = null;
        /// <summary>
        /// True only after the outline constructor; UpdateInfo decides its branch by
        /// OpeningInfo.IsOpeningFromProfile instead, so the two flags are kept separately.
        /// </summary>
        private bool _isProfileOpening = false;

        /// <summary>
        /// Initialised with a new object, so it is non-null unless a caller sets it to null.
        /// </summary>
        public OpeningInstanceSettings InstanceSettings { get; set; } = new OpeningInstanceSettings();
       

        #region Методы обрешетки --- лучше не трогать!

        /// <summary>
        /// Distance from the opening side to the king stud that headers connect to; the connection
        /// rule comes from GLOBAL_SETTINGS for the given header stud type.
        /// </summary>
        public double GetKingPassTrough(Document doc, FrameSide side, StudType headerStudType, TotalFrame frame)
        {
            // The discard drops the king width; callers that need it use the overload with an out
            // parameter.
            return GetKingPassTrough(doc, side, out _, headerStudType, frame);
        }
        public double GetKingPassTrough(Document doc, FrameSide side, out double kingB, StudType headerStudType, TotalFrame frame)
        {
            // The global tool settings decide per header stud type whether headers meet the
            // innermost or the outermost king.
            var connectToInternalKing = GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(frame.CommonWallFrameInfo.ToolsSettings, headerStudType);
            return GetKingPassTrough(doc, side, out kingB, connectToInternalKing, frame);
        }
        /// <summary>
        /// kingB is reset here and again inside the static overload; it stays 0 when there is no
        /// king manager or no kings on the side.
        /// </summary>
        public double GetKingPassTrough(Document doc, FrameSide side, out double kingB, bool connectToInternalKing, TotalFrame frame)
        {
            // Assigned before the call only to satisfy definite assignment; the static overload
            // overwrites it.
            kingB = 0;
            // A fresh manager is built from KingStudsManager and current settings; it is null
            // without a king manager, and the static overload then returns 0.
            var customKingManager = GetCustomKingManager(doc, frame);
            // Arguments follow the static overload's order (manager, side, doc), which takes the
            // precomputed connection flag.
            return GetKingPassTrough(customKingManager, side, doc, out kingB, connectToInternalKing);
        }
        public static double GetKingPassTrough(CustomJoinKingStudManager customKingManager, Document doc, FrameSide side, StudType headerStudType, TotalFrame frame)
        {
            double kingB;
            // Local only to receive the king width, which this overload does not return.
            var connectToInternalKing = GLOBAL_SETTINGS.IsConnectHeadersToInternalKing(frame.CommonWallFrameInfo.ToolsSettings, headerStudType);
            return GetKingPassTrough(customKingManager, side, doc, out kingB, connectToInternalKing);
            
        }

        /// <summary>
        /// With connectToInternalKing the result is the additional offset plus half the first
        /// (innermost) king width, e.g. offset 0.1 and king width 0.15 give 0.175; otherwise it is
        /// the distance to the last (outermost) king centre and kingB is that king's width. Returns
        /// 0 when the manager is null or the side has no kings.
        /// </summary>
        public static double GetKingPassTrough(CustomJoinKingStudManager customKingManager, FrameSide side, Document doc, out double kingB, bool connectToInternalKing)
        {
            // Reset first so every early return leaves kingB at 0.
            kingB = 0;
            // A null manager skips all measuring and returns 0 at the end.
            if (customKingManager != null)
            {

                #region 2.2.7.1

                //Находим смещение от начала/конца проема
                if (customKingManager.HasCount(side))
                {
                    // Holds the returned distance, measured from the opening side.
                    double distanceToKingCenter = 0;

                    // The connection flag selects which king the header meets: the first one, next
                    // to the opening, or the last one, farthest out.
                    if (connectToInternalKing)
                    {
                        // Width of the innermost king on this side; the returned distance goes to
                        // its centre, so half the width is added below.
                        kingB = customKingManager.GetFirstItemDimension(side);
                        double halfKingWidth = kingB / 2;

                        // The additional offset is the gap before the first king, e.g. 0.1 plus
                        // half of 0.15 gives 0.175 to the inner king centre.
                        distanceToKingCenter = customKingManager.GetAdditionalOffset(side) + halfKingWidth;
                    }
                    else
                    {
                        // For the outer king the width reported is that of the last item, matching
                        // the centre that the distance below is measured to.
                        kingB = customKingManager.GetLastItemDimension(side);

                        // The manager itself supplies the cumulative distance across all kings to
                        // the last king's centre.
                        distanceToKingCenter = customKingManager.GetDistanceToLastKingCenter(side);
                    }



                    // Returned in the same units as the manager's dimensions.
                    return distanceToKingCenter;
                }
                #endregion

                // Reached when a manager exists but this side has no king count.
                return 0.0;

            }

            return 0;
        }


        /// <summary>
        /// Trimmer offset width plus king additional offset on one side. Any exception (such as a
        /// null manager) yields 0 rather than propagating.
        /// </summary>
        private double GetSideOffsetForKing(FrameSide side)
        {
            // Stays 0 if either manager is null, because the exception is caught before
            // assignment.
            double res = 0;
            try
            {
                // Example: trimmer offset width 0.3 plus king additional offset 0.05 gives 0.35
                // for that side.
                if (side == FrameSide.Left) 
                    res = TrimmerStudsManager.GetOffsetWidth(side) + KingStudsManager.GetAdditionalOffset(FrameSide.Left);
                else 
                    res = TrimmerStudsManager.GetOffsetWidth(FrameSide.Right) + KingStudsManager.GetAdditionalOffset(FrameSide.Right);

            }
            catch { }
            // The sum covers only the studs; the opening's own side offset is added by the public
            // wrappers.
            return res;
        }

        
        /// <summary>
        /// Left opening offset plus the king side offset; failures collapse to 0, so a 0 result
        /// does not prove the offsets are zero.
        /// </summary>
        public double GetSideOffsetForKingLeft()
        {
            // Reported as 0 if OpeningInfo or its OffsetInfo is null, since the exception is
            // swallowed.
            double res = 0;
            try
            {



                // Example: left offset 0.02 plus a stud offset of 0.35 gives 0.37 from the opening
                // edge to the king position.
                res = OpeningInfo.OffsetInfo.LeftOffset + GetSideOffsetForKing(FrameSide.Left);
            }
            catch { }
            return res;
        }
        public double GetSideOffsetForKingRight()
        {
            double res = 0;
            try
            {
                // Same sum as the left side, using RightOffset and the right-side stud widths.
                res = OpeningInfo.OffsetInfo.RightOffset + GetSideOffsetForKing(FrameSide.Right);
            }
            catch { }
            return res;

        }

        /// <summary>
        /// Left offset for top trimmers. When trimmers exist their pass-through width is added, and
        /// the king additional offset only when the pass-through call reports true; without
        /// trimmers the king additional offset is always added.
        /// </summary>
        public double GetSideOffsetForTopTrimmerLeft(Document doc, TotalFrame frame, bool includeOpeningOffset = true)
        {
            // When includeOpeningOffset is false the result holds only the stud and king
            // contributions.
            double res = 0;
            try
            {
                // With the flag set, the opening's left offset is the starting value, and stud
                // widths are added to it.
                if (includeOpeningOffset) res = OpeningInfo.OffsetInfo.LeftOffset;


                // HasTrimmers checks the manager for null, whereas the right-side twin checks
                // CountRight directly; the two sides use different tests.
                if (HasTrimmers())
                {
                    // The out values are only used for the first one; the second is discarded.
                    double b, kingWidth;
                    // Uses the standard header stud type from global settings, not the opening's
                    // own header; the bool result decides whether the king gap is added.
                    var high = TrimmerStudsManager.GetPassThroughDistanceTop(doc, out kingWidth, out b, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Left);
                    // The first out value is always added when trimmers exist, whatever the bool
                    // result.
                    res += kingWidth;

                    // The king's additional offset joins the sum only when the pass-through call
                    // returns true.
                    if (high) res += GetKingAdditionalOffset(frame, doc, FrameSide.Left);

                }
                else
                {
                    // Without trimmers the king gap is the only stud contribution, e.g. left
                    // offset 0.02 plus king gap 0.05 gives 0.07.
                    res += GetKingAdditionalOffset(frame, doc, FrameSide.Left);
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Returns 0 when the custom king manager is null (the exception is swallowed) or has no
        /// kings on the side.
        /// </summary>
        public double GetKingAdditionalOffset(TotalFrame frame, Document doc, FrameSide side)
        {
            // The try covers a null custom manager, which would throw on HasCount.
            try
            {
                // Building the custom manager reads OpeningSettings, which can trigger the lazy
                // settings load.
                var customKingManager = GetCustomKingManager(doc, frame);
                // A side without kings falls through to 0 rather than reading an offset.
                if (customKingManager.HasCount(side)) return customKingManager.GetAdditionalOffset(side);
            }
            catch { }
            return 0;
        }
        /// <summary>
        /// Right-side counterpart of the top trimmer offset, but it always includes the opening's
        /// right offset and has no includeOpeningOffset switch.
        /// </summary>
        public double GetSideOffsetForTopTrimmerRight(Document doc, TotalFrame frame)
        {
            // Any exception returns whatever was summed before it, starting from 0.
            double res = 0;
            try
            {

                
                // Plain assignment from 0, so the opening's right offset is always the base here.
                res = OpeningInfo.OffsetInfo.RightOffset;

                // Tests the manager and its right count directly, where the left twin calls
                // HasTrimmers.
                if (TrimmerStudsManager != null && TrimmerStudsManager.CountRight > 0)
                {
                    double b, kingWidth;
                    // Same pass-through call as the left side, for FrameSide.Right.
                    var high = TrimmerStudsManager.GetPassThroughDistanceTop(doc, out kingWidth, out b, GLOBAL_SETTINGS.StandartHeaderStudType, FrameSide.Right);
                    // The first out value is added whenever there are right trimmers.
                    res += kingWidth;

                    // As on the left, the king gap is added only when the call reports true.
                    if (high) res += GetKingAdditionalOffset(frame, doc, FrameSide.Right);

                }

                else
                {
                    // No right trimmers: only the king's additional offset is added.
                    res += GetKingAdditionalOffset(frame, doc, FrameSide.Right);
                }
            }
            catch 
            {

            }
            return res;
        }


        /// <summary>
        /// Bottom counterpart: uses the bottom pass-through distance, which takes no header stud
        /// type.
        /// </summary>
        public double GetSideOffsetForBottomTrimmerLeft(Document doc, TotalFrame frame, bool includeOpeningOffset = true)
        {
            // Partial sums survive a failure, since the catch returns res as it stands.
            double res = 0;
            try
            {
                // With includeOpeningOffset false the bottom result starts at 0 and holds only
                // stud widths.
                if (includeOpeningOffset) res += OpeningInfo.OffsetInfo.LeftOffset;


                // Checks the left count through HasCount, not through HasTrimmers as the top-left
                // method does.
                if (TrimmerStudsManager != null && TrimmerStudsManager.HasCount(FrameSide.Left))
                {
                    double b, kingWidth;
                    // The bottom pass-through has no header stud type argument; its bool result
                    // plays the same role as at the top.
                    var hasSpecialPassThroughDistance = TrimmerStudsManager.GetPassThroughDistanceBottom(doc, out kingWidth, out b, FrameSide.Left);
                    res += kingWidth;

                    // King gap added only when the bottom call reports a special pass-through
                    // distance.
                    if (hasSpecialPassThroughDistance) res += GetKingAdditionalOffset(frame, doc, FrameSide.Left);
                }

                else
                {
                    // No left trimmers: the king's additional offset alone is added to the opening
                    // offset.
                    res += GetKingAdditionalOffset(frame, doc, FrameSide.Left);
                }
            }
            catch 
            {

            }
            return res;
        }
        public double GetSideOffsetForBottomTrimmerRight(Document doc, TotalFrame frame)
        {
            // Mirrors the left bottom method, but always includes the right opening offset.
            double res = 0;
            try
            {
                // Compound assignment onto 0 gives the same value as plain assignment.
                res += OpeningInfo.OffsetInfo.RightOffset;
                // Right trimmers are detected by CountRight, as in the top-right method.
                if (TrimmerStudsManager != null && TrimmerStudsManager.CountRight > 0)
                {
                    double b, kingWidth;
                    // Bottom pass-through on the right side; the second out value is discarded.
                    var hasSpecialPassThroughDistance = TrimmerStudsManager.GetPassThroughDistanceBottom(doc, out kingWidth, out b, FrameSide.Right);
                    res += kingWidth;

                    // The king gap is added only for a special pass-through distance.
                    if (hasSpecialPassThroughDistance) res += GetKingAdditionalOffset(frame, doc, FrameSide.Right);
                }

                else
                {
                    // No right trimmers: only the king gap is added.
                    res += GetKingAdditionalOffset(frame, doc, FrameSide.Right);
                }
            }
            catch 
            {

            }
            return res;
        }



        /// <summary>
        /// Width of the element nearest the opening at the bottom: the trimmer width from the
        /// bottom pass-through call if there are trimmers, else the first king width, else 0.
        /// </summary>
        public double GetMostInsideElementsWidthAtBottom(Document doc, FrameSide side, TotalFrame frame)
        {
            // Remains 0 when the opening has neither trimmers nor king beams.
            double res = 0;
            if (HasTrimmers())
            {
                // Receives the first out value, which this method does not use.
                double b;
                // The out parameters are swapped against the callers above, so res receives the
                // second out value here.
                TrimmerStudsManager.GetPassThroughDistanceBottom(doc, out b, out res, side);

            }
            else if (HasKingBeams())
            {
                // HasKingBeams guarantees KingStudsManager is non-null, so the custom manager
                // built here is not null; its first item is the king nearest the opening.
                res = GetCustomKingManager(doc, frame).GetFirstItemDimension(side);
            }


            return res;
        }
        /// <summary>
        /// Width of the trimmer nearest the opening on a side; 0 without trimmers.
        /// </summary>
        internal double GetMostInsideTrimmerElementsWidth(FrameSide side)
        {
            // Default for openings without trimmers.
            double res = 0;
            if (HasTrimmers())
            {

                // The manager's first item is the one next to the opening.
                res = TrimmerStudsManager.GetFirstItemDimension(side);


            }

            return res;
        }

        /// <summary>
        /// Width of the trimmer farthest from the opening on a side; 0 without trimmers.
        /// </summary>
        internal double GetMostOutsideTrimmerElementsWidth(FrameSide side)
        {
            double res = 0;
            if (HasTrimmers())
            {

                // The last item is the outermost trimmer on that side.
                res = TrimmerStudsManager.GetLastItemDimension(side);


            }

            return res;
        }


        /// <summary>
        /// Throws if the segment has no framing beams, while GetLastFramingBeam returns null in
        /// that case.
        /// </summary>
        public static FramingBeam GetFirstFramingBeam(VerticalFrameSegment verticalFrameSegment)
        {
            // A null segment gives null rather than an exception.
            if (verticalFrameSegment == null)
            {
                return null;
            }

                return verticalFrameSegment.ProfileCurve.FramingBeamsMngr.FramingBeams[0];
        }



        /// <summary>
        /// LastOrDefault gives null for a segment with an empty beam list.
        /// </summary>
        public static FramingBeam GetLastFramingBeam(VerticalFrameSegment verticalFrameSegment)
        {
            // Same null guard as the first-beam lookup.
            if (verticalFrameSegment == null)
                return null;
            return verticalFrameSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.LastOrDefault();
        }

        /// <summary>
        /// Order matters to callers: trimmers come first, then kings, so the list runs from the
        /// opening outward. onlyKings drops the trimmers. Exceptions return whatever was collected
        /// before the failure.
        /// </summary>
        internal List<FamilyInstance> GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(Document doc, FrameSide side, bool onlyKings = false)
        {
            // Filled in the order it is built, so index 0 is the stud nearest the opening.
            var res = new List<FamilyInstance>();
            try
            {
                // The two branches differ only in calling the left or right getters.
                if (side == FrameSide.Left)
                {
                    //Важно проверить по порядку Касябов - для нормальной работы

                    if (TrimmerStudsManager != null && !onlyKings)
                        res.AddRange(TrimmerStudsManager.GetLeftBeams(doc));
                    // Kings are appended after trimmers so outer studs come last.
                    if (KingStudsManager != null)
                        res.AddRange(KingStudsManager.GetLeftBeams(doc));


                    
                }
                else
                {
                    //Важно проверить по порядку Касябов - для нормальной работы

                    if (TrimmerStudsManager != null && !onlyKings)
                        res.AddRange(TrimmerStudsManager.GetRightBeams(doc));
                    // Same ordering for the right side: trimmers first, then kings.
                    if (KingStudsManager != null) 
                        res.AddRange(KingStudsManager.GetRightBeams(doc));


                    
                }
            }
            catch { }

            // May hold only the trimmers if reading the kings threw.
            return res;
        }

        /// <summary>
        /// Includes trimmers; pass onlyKings to the internal method to get kings alone.
        /// </summary>
        public List<FamilyInstance> GetLeftKingAndTrimmers(Document doc)
        {
            // Ordered from the opening outward.
            return GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(doc, FrameSide.Left);
        }
        public List<FamilyInstance> GetRightKingAndTrimmers(Document doc)
        {
            // Ordered from the opening outward, like the left side.
            return GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(doc, FrameSide.Right);
        }
        #endregion

        /// <summary>
        /// Convenience overload that discards the out values and asks for recalculation when the
        /// header is not rotated by slope.
        /// </summary>
        public double GetBottomOffsetForTopTrimmer(Document doc, TotalFrame totalWallFrame)
        {
            // Receives the last header element side width, which this overload drops.
            double newY;
            // Overwritten by the out parameter; the initial value is never read.
            int flangeElementIndex = -1;
            // Passes true, so the calculation is redone for headers that do not rotate by slope.
            return GetBottomOffsetForTopTrimmer(out newY, doc, totalWallFrame, out flangeElementIndex, true);
        }

        /// <summary>
        /// Уникальный Маркер для этого проема
        /// </summary>
        public string UID { get { return _UID; } set { _UID = value; } }

        /// <summary>
        /// Empty until InitOpening copies a configuration name.
        /// </summary>
        public string InitialConfigurationName { get { return _initialConfigurationName; } set {_initialConfigurationName = value;} }

        public double GetBottomOffsetForTopTrimmer(out double lastHeaderElementSideWidth, Document doc, 
            TotalFrame totalWallFrame, out int flangeElementIndex, bool recalculateIfNotRotateBySlope = false)
        {
            // The header calculation gets this opening wrapped with doc and frame, and the
            // slope-adjusted top offset from GetTopOffset with its defaults; the last argument is
            // fixed at false.
            return OpeningHeaderExtensions.GetBottomOffsetForTopTrimmer(new SharedSegmentAndHeader(this, doc, totalWallFrame),
                GetTopOffset(), out lastHeaderElementSideWidth, out flangeElementIndex, recalculateIfNotRotateBySlope, false);
        }

        /// <summary>
        /// Builds a fresh CustomJoinKingStudManager on every call from the current settings, layer
        /// width and frame vectors; returns null without a king manager.
        /// </summary>
        public CustomJoinKingStudManager GetCustomKingManager(Document doc, TotalFrame frame)
        {
            // Without a king manager there is nothing to wrap.
            if (KingStudsManager == null)
            {
                return null;
            }

            // Layer width and frame vectors are read from the frame at call time, so the result
            // follows the current layer.
            return new CustomJoinKingStudManager(KingStudsManager, OpeningSettings.CustomKingType, doc,
                frame.GetCurrentLayerWidth(), frame.CommonWallFrameInfo.FrameV);
        }

        /// <summary>
        /// Clears both the stud count and the configured beam count for one side, so
        /// HasKingBeams(side) turns false. Throws if KingStudsManager is null.
        /// </summary>
        public void ClearKingStudsOnSide(FrameSide left)
        {
            // Each side clears both the manager count and the settings count, since HasKingBeams
            // reads the settings.
            if (left == FrameSide.Left)
            {
                // Left: manager count first, then the configured beam count.
                KingStudsManager.CountLeft = 0;
                OpeningSettings.CustomKingType.CustomKingTypeLeft.NullifyBeamCount();
                // Returns early so the right side stays untouched.
                return;
            }

            // Right: the order is reversed, but both values end cleared as on the left.
            OpeningSettings.CustomKingType.CustomKingTypeRight.NullifyBeamCount();
            KingStudsManager.CountRight = 0;
        }

        /// <summary>
        /// Replaced by InitOpening; UpdateInfoBase moves its top segment onto the opening's top
        /// line.
        /// </summary>
        public OpeningHeader OpeningHeader { get { return _openingHeader; } set { _openingHeader = value; } }

        /// <summary>
        /// Gets the same position curve and symbol as OpeningHeader in InitOpening, and the same
        /// curve in UpdateInfoBase.
        /// </summary>
        public OpeningHeader TopSupportHeader { get { return _topSupportHeader; } set { _topSupportHeader = value; } }
        /// <summary>
        /// Frame above the header; built from ProfileOfOpening in InitOpening.
        /// </summary>
        public OpeningHeaderFrame HeaderFrame { get { return _headerFrame; } set { _headerFrame = value; } }

        /// <summary>
        /// Frame below the sill; built from ProfileOfOpening with the header flag false.
        /// </summary>
        public OpeningHeaderFrame SillFrame { get { return _sillFrame; } set { _sillFrame = value; } }


        /// <summary>
        /// Replacing it drops flags unless copied; the UpdateInfo paths carry IsBottomValid,
        /// IsTopValid and ExtensionInfo across.
        /// </summary>
        public FrameOpeningInfo OpeningInfo { get { return _openingInfo; } set { _openingInfo = value; } }

        /// <summary>
        /// HasSills only tests this for null.
        /// </summary>
        public OpeningSill OpeningSill { get { return _openingSill; } set { _openingSill = value; } }

        /// <summary>
        /// Innermost vertical studs beside the opening; many offset helpers treat null as no
        /// trimmers.
        /// </summary>
        public MainTrimmerStudManager TrimmerStudsManager { get { return _trimmerStudsManager; } set { _trimmerStudsManager = value; } }

        /// <summary>
        /// Outer studs; UpdateInfoBase and ClearKingStudsOnSide use it without a null check.
        /// </summary>
        public KingStudManager KingStudsManager { get { return _kingStudsManager; } set { _kingStudsManager = value; } }

        /// <summary>
        /// Studs above the header; counted only when settings give a count for the side.
        /// </summary>
        public TopTrimmerStudManager TopTrimmerStudsManager { get { return _topTrimmerStudsManager; } set { _topTrimmerStudsManager = value; } }

        /// <summary>
        /// Studs below the sill; InitOpening sets its RowCount to -1 and its first-stud rotation
        /// from settings.
        /// </summary>
        public BottomTrimmerStudManager BottomTrimmerStudsManager { get { return _bottomTrimmerStudsManager; } set { _bottomTrimmerStudsManager = value; } }

        /// <summary>
        /// Unlike the other managers this has no backing field and stays null until InitOpening
        /// runs.
        /// </summary>
        public CrippleStudManager TopCrippleStudsManager { get; set; }

        /// <summary>
        /// Отвечает за только одиночные брусы ниже проема
        /// Если они Quadru то может быть позиционирование неправильное!!
        /// </summary>
        public CrippleStudManager BottomCrippleStudsManager { get { return _bottomCrippleStudsManager; } set { _bottomCrippleStudsManager = value; } }

        /// <summary>
        /// Не храним Joined в списке. в Joined храним только этот 
        /// проём, и если Joined есть, то переоделяем первый проем в Joined
        /// </summary>
        public JoinedFrameOpening JoinedOpening { get; set; }

        /// <summary>
        /// Равны не только ссылки но и ид
        /// </summary>
        /// <param name="otherOpening"></param>
        /// <returns></returns>
        public bool IsEqualOpenings(FrameOpening otherOpening)
        {
            // Two joined openings are compared member by member instead of by UID.
            if (IsJoinedOpening() && otherOpening.IsJoinedOpening())
            {
                return IsEqualJoinedOpenings(otherOpening);
            }
            // When this opening is not joined, a null other gives false here; a joined opening
            // never equals a single one.
            if (IsJoinedOpening() || otherOpening == null || otherOpening.IsJoinedOpening() ||
                otherOpening.OpeningInfo == null || OpeningInfo == null) // it is actually joined opening so it is not equal to this
            {
                return false;
            }

            // Plain openings compare only their UIDs.
            return IsEqualOpenings(otherOpening.OpeningInfo.OpeningUID);
        }

        /// <summary>
        /// Matching uses Any per item, so duplicate members on one side can still match a single
        /// member on the other.
        /// </summary>
        private bool IsEqualJoinedOpenings(FrameOpening otherOpening)
        {
            // Member counts must match before any member is compared.
            if (IsJoinedOpening() && otherOpening.IsJoinedOpening() &&
                JoinedOpening.OpeningsInJoin.Count == otherOpening.JoinedOpening.OpeningsInJoin.Count)
            {
                // Example: members [A, A] against [A, B] pass, since each A finds an equal member;
                // members compare with IsEqualOpenings, which for single openings is a UID test.
                return JoinedOpening.OpeningsInJoin.All(x => otherOpening.JoinedOpening.OpeningsInJoin.Any(y => x.IsEqualOpenings(y)));
            }

            return false;
        }

        /// <summary>
        /// Compares by opening UID only, not by reference.
        /// </summary>
        public bool IsEqualOpenings(string openingUid)
        {
            // Ordinal string equality, so two openings whose UIDs are both null also compare
            // equal.
            return OpeningInfo.OpeningUID == openingUid;
        }

        /// <summary>
        /// Parameterless constructor for XML serialisation; managers stay null and OpeningSettings
        /// is loaded lazily.
        /// </summary>
        public FrameOpening()
        {
              
        }
        /// <summary>
        /// For a hosted family instance. Settings are picked by the opening's width; a null opening
        /// leaves the object uninitialised.
        /// </summary>
        public FrameOpening(Element opening, FamilySymbol framingSymbol,
               TotalFrame frame, HostObjectProfileInLayer wallsProfile, ProfileCurveModel profileOfOpening)
        {
            // No member is set when the element is null, so managers stay null and settings load
            // lazily later.
            if (opening != null)
            {
                // Stored for the lazy settings getter and for later element lookups.
                _doc = opening.Document;

                double width, height;

                // Size is measured against the host, and the width decides which default settings
                // apply.
                FrameOpeningUtils.GetWidthAndHeight(opening, wallsProfile.Host, out width, out height);
                // The configuration data is requested with the Window opening type for this host.
                FrameConfigurationData frameConfigurationData = frame.GetFrameConfigurationData(wallsProfile.Host, WallOpeningType.Window);
                // Settings are assigned before building FrameOpeningInfo, which reads
                // OpeningSettings.OffsetInfo, and before InitOpening, which reads the settings
                // throughout.
                this.OpeningSettings = frame.DefaultFrameInfo.GetDefaultOpeningFramingSettings(frameConfigurationData, opening, width);


                // This element overload of FrameOpeningInfo takes only the profile plane.
                OpeningInfo = new FrameOpeningInfo(opening, wallsProfile.ProfilePlane, OpeningSettings.OffsetInfo, profileOfOpening, frame, wallsProfile.Host);



                // The document passed on is the host's, taken from the walls profile.
                InitOpening(framingSymbol, frame, OpeningSettings, wallsProfile.Host.Document, wallsProfile);

            }
        }

        /// <summary>
        /// For a Revit Opening; FrameOpeningInfo takes the whole wall profile here rather than only
        /// its plane.
        /// </summary>
        public FrameOpening(Autodesk.Revit.DB.Opening opening, FamilySymbol framingSymbol,
               TotalFrame frame, HostObjectProfileInLayer wallsProfile, ProfileCurveModel profileOfOpening)
        {
            if (opening != null)
            {
                // Same order as the element constructor: document, size, settings, info, members.
                _doc = opening.Document;

                double width, height;

                // Width is measured against the host, as for other elements.
                FrameOpeningUtils.GetWidthAndHeight(opening, wallsProfile.Host, out width, out height);
                FrameConfigurationData frameConfigurationData = frame.GetFrameConfigurationData(wallsProfile.Host, WallOpeningType.Window);
                // Settings chosen by the Revit Opening and its width.
                this.OpeningSettings = frame.DefaultFrameInfo.GetDefaultOpeningFramingSettings(frameConfigurationData, opening, width);


                // The Revit Opening overload takes the whole walls profile after the offset info.
                OpeningInfo = new FrameOpeningInfo(opening, OpeningSettings.OffsetInfo, wallsProfile, profileOfOpening, frame, wallsProfile.Host);

                // Members are built only after OpeningInfo exists, since InitOpening reads its
                // lines.
                InitOpening(framingSymbol, frame, OpeningSettings, wallsProfile.Host.Document, wallsProfile);

            }
        }

        /// <summary>
        /// For an opening taken from a profile outline; the width comes from the outline measured
        /// along the frame's left-to-right and bottom-to-top vectors.
        /// </summary>
        public FrameOpening(ExtendedOutline openingOutline, FamilySymbol framingSymbol,
            TotalFrame frame, FramingHost frameHost, HostObjectProfileInLayer wallsProfile, ProfileCurveModel profileOfOpening)
        {
            // A null outline leaves the object unbuilt, like a null element.
            if (openingOutline != null)
            {
                // Marks the object as profile-based; OpeningInfo gets its own flag below.
                _isProfileOpening = true;
                // No element exists, so the document comes from the framing host.
                _doc = frameHost.Document;
                // Kept so the profile branch of UpdateInfo can rebuild from it.
                _openingOutline = openingOutline;

                
                // Filled by reference from the outline.
                double width = 0, height = 0;
                // The vectors are passed bottom-to-top first, then left-to-right.
                openingOutline.GetWidthAndHeight(ref width, ref height,
                    frame.CommonWallFrameInfo.FrameV.BottomToTop,
                    frame.CommonWallFrameInfo.FrameV.LeftToRight);


                // The framing host, not a wall element, supplies the configuration data.
                FrameConfigurationData frameConfigurationData = frame.GetFrameConfigurationData(frameHost, WallOpeningType.Window);

                // The settings are chosen with a fixed category value instead of an element, since
                // no element exists for a profile opening.
                this.OpeningSettings = frame.GetDefaultFrameInfo().GetDefaultOpeningFramingSettings(frameConfigurationData, -2000151, width);
                // The profile overload also receives the host slope, which feeds the skylight
                // offsets used by GetTopOffset and GetBottomOffset.
                OpeningInfo = new FrameOpeningInfo(openingOutline, this.OpeningSettings.OffsetInfo, wallsProfile,
                    profileOfOpening, frame.CommonWallFrameInfo.FrameHostSlope, frame, wallsProfile.Host);


                // Must be set after construction because the new FrameOpeningInfo is what later
                // UpdateInfo calls read to choose the profile branch.
                OpeningInfo.IsOpeningFromProfile = true;

                // Built from the framing host's document.
                InitOpening(framingSymbol, frame, this.OpeningSettings, frameHost.Document, wallsProfile);
            }
        }

        /// <summary>
        /// Builds all members from the default settings. Order matters: the header curve is needed
        /// before the side curves are trimmed, and the side curves feed every vertical manager.
        /// </summary>
        private void InitOpening(FamilySymbol framingSymbol, TotalFrame frame,
            DefaultOpeningFrameInfoBase defaultOpeningFraming, Document doc, HostObjectProfileInLayer wallsProfile)
        {
            // A failure reading the configuration name is swallowed so member creation still runs.
            try
            {
                // Only FrameInfoOpeningConfig settings carry a configuration name.
                if (defaultOpeningFraming is FrameInfoOpeningConfig)
                {
                    var defaultOpeningConfig = defaultOpeningFraming as FrameInfoOpeningConfig;

                    InitialConfigurationName = defaultOpeningConfig.ConfigurationName;
                }
            }
            catch { }

            // Must run before the sill and header FrameHostSlope checks below, which read
            // IsShaftLikeOpening.
            UpdateIsShaftLikeOpening(OpeningInfo.GetOpening(doc), OpeningInfo.IsOpeningFromProfile, frame.CommonWallFrameInfo.FrameHostSlope);


            // Layer width from the walls profile, used to resolve header and sill symbols.
            double width = wallsProfile.GetCurrentLayerWidth();
            // Resolves the header and sill family symbols from settings, the base framing symbol
            // and layer width.
            var openingSymbols = new OpeningSymbols(doc, OpeningSettings, framingSymbol, width);

            // The header symbol's B is passed along with the frame vectors.
            var headerPositionCurve = GetOpeningHeaderPositionCurve(frame.CommonWallFrameInfo.FrameV, openingSymbols.HeaderSymbol.B);
            // The header takes its type, skylight and slope-rotation flags from the settings.
            OpeningHeader = new OpeningHeader(headerPositionCurve, openingSymbols.HeaderSymbol.Symbol)
            {
                HeaderType = defaultOpeningFraming.HeaderType,
                IsSkylightLike = defaultOpeningFraming.HeaderIsSkylightLike,
                RotateBySlope = defaultOpeningFraming.HeaderRotateBySlope,
            };

            // Only the type is copied from the settings; skylight and rotate flags keep their
            // defaults.
            TopSupportHeader = new OpeningHeader(headerPositionCurve, openingSymbols.HeaderSymbol.Symbol)
            {
                HeaderType = defaultOpeningFraming.TopSupportHeaderType,
            };

            // Both frames follow the opening's profile curve model; true marks the header frame.
            HeaderFrame = new OpeningHeaderFrame(_openingInfo.ProfileOfOpening, true);
            // false marks the sill frame.
            SillFrame = new OpeningHeaderFrame(_openingInfo.ProfileOfOpening, false);

            // The sill lies on the opening's bottom line with the resolved sill symbol.
            this.OpeningSill = new OpeningSill(_openingInfo.GetBottomLine(frame.CommonWallFrameInfo.FrameV),
                openingSymbols.Sill.Symbol)
            {
                SillType = defaultOpeningFraming.SillType,
                IsSkylightLike = defaultOpeningFraming.SillIsSkylightLike,
                RotateBySlope = defaultOpeningFraming.SillRotateBySlope,
            };

            // Sills that do not rotate by slope always take the host slope; headers only when the
            // opening is also shaft-like.
            if (IsSillShaftLikeAndMoveVertically())
                OpeningSill.FrameHostSlope = frame.CommonWallFrameInfo.FrameHostSlope;

            // A header gets the host slope only if it does not rotate by slope and the opening is
            // shaft-like.
            if (IsHeaderShaftLikeAndMoveVertically())
                OpeningHeader.FrameHostSlope = frame.CommonWallFrameInfo.FrameHostSlope;



            // Side lines of the opening along the frame vectors; they seed every vertical manager.
            var leftCurve = _openingInfo.GetLeftLine(frame.CommonWallFrameInfo.FrameV);
            var rightCurve = _openingInfo.GetRightLine(frame.CommonWallFrameInfo.FrameV);


            // Side lines are cut to end where they meet the unbounded header line, so vertical
            // members stop at the header.
            ModifyLeftRightCurveToRepresentHeaderFrame(ref leftCurve, ref rightCurve, headerPositionCurve);


            // Manager capacity comes from the left definition only; the right side shares that
            // count.
            KingStudsManager = new KingStudManager(defaultOpeningFraming.CustomKingType.CustomKingTypeLeft.Definition.GetTotalBeamCount());
            // Each side starts with one segment at index 0 using the first symbol of that side's
            // definition.
            KingStudsManager.LeftStuds.Segments.Add(new VerticalFrameSegment(leftCurve, 0, FrameSide.Left,
                defaultOpeningFraming.CustomKingType.CustomKingTypeLeft.Definition.GetFirstSymbol(doc, frame.GetCurrentLayerWidth())));
            // The right side uses the right definition's first symbol, though the count came from
            // the left.
            KingStudsManager.RightStuds.Segments.Add(new VerticalFrameSegment(rightCurve, 0, FrameSide.Right,
                defaultOpeningFraming.CustomKingType.CustomKingTypeRight.Definition.GetFirstSymbol(doc, frame.GetCurrentLayerWidth())));


            // As with kings, the left trimmer definition sets the manager's count.
            TrimmerStudsManager = new MainTrimmerStudManager(defaultOpeningFraming.CustomTrimmerType.CustomTypeLeft.Definition.GetTotalBeamCount());
            // The trimmer segments share the header-trimmed side lines.
            TrimmerStudsManager.LeftStuds.Segments.Add(new VerticalFrameSegment(leftCurve, 0, FrameSide.Left,
                defaultOpeningFraming.CustomTrimmerType.CustomTypeLeft.Definition.GetFirstSymbol(doc, frame.GetCurrentLayerWidth())));
            TrimmerStudsManager.RightStuds.Segments.Add(new VerticalFrameSegment(rightCurve, 0, FrameSide.Right,
                defaultOpeningFraming.CustomTrimmerType.CustomTypeRight.Definition.GetFirstSymbol(doc, frame.GetCurrentLayerWidth())));

            // The trimmer manager is rebuilt from the custom trimmer type; both flags are passed
            // as false.
            TrimmerVM.UpdateTrimmerManager(TrimmerStudsManager, defaultOpeningFraming.CustomTrimmerType, doc, frame, false, false);


            // The count comes from the left top trimmer definition.
            TopTrimmerStudsManager = new TopTrimmerStudManager(
                defaultOpeningFraming.CustomTopTrimmerType.Left.Definition.GetTotalBeamCount());
            // Top trimmers start on the same side lines, one segment per side.
            TopTrimmerStudsManager.LeftStuds.Segments.Add(new VerticalFrameSegment(leftCurve, 0, FrameSide.Left,
                defaultOpeningFraming.CustomTopTrimmerType.Left.Definition.GetFirstSymbol(doc, frame.GetCurrentLayerWidth())));
            TopTrimmerStudsManager.RightStuds.Segments.Add(new VerticalFrameSegment(rightCurve, 0, FrameSide.Right,
                defaultOpeningFraming.CustomTopTrimmerType.Right.Definition.GetFirstSymbol(doc, frame.GetCurrentLayerWidth())));
            // -1 for RowCount on top and bottom trimmers is passed on as set; its meaning lies in
            // the manager.
            TopTrimmerStudsManager.RowCount = -1;

            // Top cripples use the generic framing symbol on both sides, not a definition symbol.
            var topCriple = new CrippleStudManager(defaultOpeningFraming.TopCrippleStudCount);
            topCriple.LeftStuds.Segments.Add(new VerticalFrameSegment(leftCurve, 0, FrameSide.Left,
                framingSymbol));
            topCriple.RightStuds.Segments.Add(new VerticalFrameSegment(rightCurve, 0, FrameSide.Right,
                framingSymbol));


            // Spacing, diagonal and distribution settings are copied one by one from the defaults.
            topCriple.TopCrippleStudSpacing = defaultOpeningFraming.TopCrippleStudSpacing;
            // Keeps a copy of the left side line as a curve with the framing symbol.
            topCriple.OpeningLeftSideCurve = new ProfileCurve(leftCurve, framingSymbol);
            topCriple.DiagonalPlacingCripple = defaultOpeningFraming.DiagonalPlacingTopCripple;
            topCriple.TopCrippleDiagonalOffset = defaultOpeningFraming.TopCrippleDiagonalOffset;
            topCriple.DistributeBySpacing = defaultOpeningFraming.TopCrippleDistributeBySpacing;
            // Set again to the same count that was passed to the constructor.
            topCriple.StudCount = defaultOpeningFraming.TopCrippleStudCount;
            topCriple.CriplePanelType = defaultOpeningFraming.TopCriplePanelType;
            topCriple.SpacingType = defaultOpeningFraming.CripleSpacingType;
            topCriple.UseTrimmerFamilyForTopCripples = defaultOpeningFraming.UseTrimmerFamilyForTopCripples;

            // Held in a local and published only at the end.
            var bottomTrimmerStudsManager = new BottomTrimmerStudManager(
                defaultOpeningFraming.CustomBottomTrimmerType.Left.Definition.GetTotalBeamCount());
            bottomTrimmerStudsManager.LeftStuds.Segments.Add(new VerticalFrameSegment(leftCurve, 0, FrameSide.Left,
                defaultOpeningFraming.CustomBottomTrimmerType.Left.Definition.GetFirstSymbol(doc, frame.GetCurrentLayerWidth())));
            bottomTrimmerStudsManager.RightStuds.Segments.Add(new VerticalFrameSegment(rightCurve, 0, FrameSide.Right,
                defaultOpeningFraming.CustomBottomTrimmerType.Right.Definition.GetFirstSymbol(doc, frame.GetCurrentLayerWidth())));
            // The bottom trimmer's first stud rotation comes from settings.
            bottomTrimmerStudsManager.Rotate180First = defaultOpeningFraming.Rotate180BottomTrimmer;
            bottomTrimmerStudsManager.RowCount = -1;

            // Bottom cripples are sized by the bottom count and also use the generic framing
            // symbol.
            var bottomCriple = new CrippleStudManager(defaultOpeningFraming.BottomCrippleStudCount);
            bottomCriple.LeftStuds.Segments.Add(new VerticalFrameSegment(leftCurve, 0, FrameSide.Left,
                framingSymbol));
            bottomCriple.RightStuds.Segments.Add(new VerticalFrameSegment(rightCurve, 0, FrameSide.Right,
                framingSymbol));

            bottomCriple.BottomCrippleStudSpacing = defaultOpeningFraming.BottomCrippleStudSpacing;
            // The property has a top name, but the bottom cripple setting is stored in it.
            bottomCriple.UseTrimmerFamilyForTopCripples = defaultOpeningFraming.UseTrimmerFamilyForBottomCripples;

            // Like the top cripples, keeps a copy of the left side line.
            bottomCriple.OpeningLeftSideCurve = new ProfileCurve(leftCurve, framingSymbol);
            bottomCriple.DistributeBySpacing = defaultOpeningFraming.BottomCrippleDistributeBySpacing;
            bottomCriple.StudCount = defaultOpeningFraming.BottomCrippleStudCount;
            bottomCriple.Rotate180First = defaultOpeningFraming.Rotate180BottomCripple;
            // Top cripple rotation is set here after the bottom cripple block rather than with the
            // other top cripple properties.
            topCriple.Rotate180First = defaultOpeningFraming.Rotate180TopCripple;

            //King Studs spacing [ClearSpacing]!
            KingStudsManager.ClearSpacing = defaultOpeningFraming.KingStudSpacing;


            // The managers are published only at the end, so a failure above leaves the earlier
            // bottom and cripple managers unchanged.
            BottomTrimmerStudsManager = bottomTrimmerStudsManager;
            // Published after the bottom trimmers.
            BottomCrippleStudsManager = bottomCriple;
            // TopCrippleStudsManager has no backing field and is non-null only from here on.
            TopCrippleStudsManager = topCriple;
        }

        /// <summary>
        /// Each side line keeps its start point and gets the intersection with the header line as
        /// its end. A side with no intersection, or any exception, keeps the original line.
        /// </summary>
        private void ModifyLeftRightCurveToRepresentHeaderFrame(ref Line leftCurve, ref Line rightCurve, Line headerPositionAfterHeaderFrame)
        {
            // Any geometry exception leaves both lines unchanged.
            try
            {
                // Unbound copies let the intersection be found even beyond the lines' ends.
                var headerLine = LineUtils.MakeLineUnbound(headerPositionAfterHeaderFrame);
                var leftLine = LineUtils.MakeLineUnbound(leftCurve);
                var rightLine = LineUtils.MakeLineUnbound(rightCurve);
                // Null when the lines do not meet, e.g. when they are parallel.
                var residesLeft = IntersectionUtils.GetCurvesIntersectionPoint(headerLine, leftLine);
                if (residesLeft != null)
                {
                    // Example: left line (0,0)-(0,2) with the header at y 2.1 becomes
                    // (0,0)-(0,2.1); the start point is kept.
                    leftCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftCurve, 0), residesLeft);
                }
                // The right side is cut independently, so one side can change while the other
                // keeps its line.
                var resideRight = IntersectionUtils.GetCurvesIntersectionPoint(headerLine, rightLine);
                if (resideRight != null)
                {
                    // Keeps the right line's start point and ends it at the header.
                    rightCurve = LineUtils.NewLineBound(CurveUtils.GetEndPoint(rightCurve, 0), resideRight);
                }
            }
            catch 
            {

            }
        }

        /// <summary>
        /// offsetForHeader is not used; the header curve is always the opening's top line.
        /// </summary>
        private Line GetOpeningHeaderPositionCurve(FrameVectorBase fv, double offsetForHeader)
        {
            // The opening's top line along the frame vectors.
            var headerPositionCurve = _openingInfo.GetTopLine(fv);

            return headerPositionCurve;
        }


        /// <summary>
        /// Refreshes geometry after model changes. Element-based openings re-read the element
        /// (skipped in the create-openings phase) and update each joined member too; profile
        /// openings take the profile branch.
        /// </summary>
        public void UpdateInfo(Document doc, TotalFrame frame, HostObjectProfileInLayer wallsProfile, ProfileCurveModel profileOfOpening, bool createOpeningsPhase = false)
        {
            // The shaft flag is updated before any branch; lookup failures are ignored.
            try
            {
                UpdateIsShaftLikeOpening(OpeningInfo.GetOpening(doc), OpeningInfo.IsOpeningFromProfile, frame.CommonWallFrameInfo.FrameHostSlope);
            }
            catch { }

            // Element-based openings go this way; profile openings go to the profile overload.
            if (!OpeningInfo.IsOpeningFromProfile)
            {
                // In the create-openings phase the element is not re-read, but the curves are
                // still refreshed below.
                if (createOpeningsPhase == false)
                {
                    // Rebuilds info from the element found in the document.
                    UpdateInfo(OpeningInfo.GetOpening(doc), frame, wallsProfile, profileOfOpening);

                    if (IsJoinedOpening())
                    {
                        // The members of the join, each with its own info.
                        var joinedOpenings = GetSingleFrameOpenings();
                        foreach (var joinedOpening in joinedOpenings)
                        {

                            // Each member is updated with its own profile curve model, not the one
                            // passed in.
                            joinedOpening.UpdateInfo(joinedOpening.OpeningInfo.GetOpening(doc), frame, wallsProfile,
                                joinedOpening.OpeningInfo.ProfileOfOpening);
                        }
                    }
                }
                // Member curves follow the current OpeningInfo.
                UpdateInfoBase(frame, wallsProfile);
            }
            else UpdateInfo(frame, wallsProfile, profileOfOpening);
        }


        /// <summary>
        /// A Revit Opening decides by its own shaft test. Any other element only becomes
        /// shaft-like, never back to false, when it came from a profile on a sloped host.
        /// </summary>
        public void UpdateIsShaftLikeOpening(Element opening, bool isOpeningFromProfile, double frameHostSlope)
        {
            try
            {
                // A Revit Opening decides by the system test, which can also set the flag to
                // false.
                if (opening is Autodesk.Revit.DB.Opening) OpeningInfo.IsShaftLikeOpening = SystemOpeningUtilities.IsShaftLikeOpening(opening as Autodesk.Revit.DB.Opening);
                else if (IsShaftLikeOpening(isOpeningFromProfile, frameHostSlope)) OpeningInfo.IsShaftLikeOpening = true;
            }
            catch { }
        }

        /// <summary>
        /// True only for profile openings whose host slope is not equal to 0 within tolerance.
        /// </summary>
        public static bool IsShaftLikeOpening(bool isOpeningFromProfile, double frameHostSlope)
        {
            // Example: a profile opening on a host with slope 0 is not shaft-like, but with slope
            // 0.3 it is.
            return isOpeningFromProfile && !DoubleUtilities.IsDoublesEqual(frameHostSlope, 0);
        }

        /// <summary>
        /// Only acts for profile openings. The outline is copied point by point into a new
        /// ExtendedOutline, then the validity flags and extension info, which the new
        /// FrameOpeningInfo would reset, are restored.
        /// </summary>
        public void UpdateInfo(TotalFrame frame, HostObjectProfileInLayer wallsProfile, ProfileCurveModel profileOfOpening)
        {

            //Если проем создается из профиля. Только перезаписываем ЭКСТЕНТ.
            if (OpeningInfo.IsOpeningFromProfile)
            {
                // Saved because the new FrameOpeningInfo is built fresh and would not keep them.
                bool bottomValid = OpeningInfo.IsBottomValid;
                bool topValid = OpeningInfo.IsTopValid;
                var extensionInfo = OpeningInfo.ExtensionInfo;
                // Copies the outline corners through GetXYZ into a new Outline.
                _openingOutline = new ExtendedOutline(
                    new Outline(
                        OpeningInfo.ExtendeOutline.OutLine.StartPoint.GetXYZ(),
                        OpeningInfo.ExtendeOutline.OutLine.EndPoint.GetXYZ()));
                // The inner points are copied as well, one by one.
                foreach (var symPoint in OpeningInfo.ExtendeOutline.PointsInOutline)
                {
                    _openingOutline.PointsInOutline.Add(symPoint.GetXYZ());
                }
                // The outline keeps its profile UID.
                _openingOutline.SetProfileUid(OpeningInfo.ExtendeOutline.OpeningUid);


                // The old offset info and the current host slope carry over into the new info.
                OpeningInfo = new FrameOpeningInfo(_openingOutline, OpeningInfo.OffsetInfo, wallsProfile, profileOfOpening, frame.CommonWallFrameInfo.FrameHostSlope, frame, wallsProfile.Host);
                OpeningInfo.IsBottomValid = bottomValid;
                OpeningInfo.IsTopValid = topValid;

                // Set again, since the new info would not keep the flag.
                OpeningInfo.IsOpeningFromProfile = true;
                OpeningInfo.ExtensionInfo = extensionInfo;
                // Curves are updated from the rebuilt info.
                UpdateInfoBase(frame, wallsProfile);
            }
        }

        /// <summary>
        /// Для переносимых между уровнями проемов
        /// </summary>
        public void UpdateInfo(Element opening, TotalFrame frame, HostObjectProfileInLayer wallsProfile, ProfileCurveModel profileOfOpening)
        {
            // A null element changes nothing, not even the curves.
            if (opening != null)
            {
                // Carried over to the new info below.
                bool bottomValid = OpeningInfo.IsBottomValid;
                bool topValid = OpeningInfo.IsTopValid;
                var extensionInfo = OpeningInfo.ExtensionInfo;
                // Picks the same FrameOpeningInfo overload as the matching constructor.
                if (opening is Autodesk.Revit.DB.Opening)
                {
                    OpeningInfo = new FrameOpeningInfo(opening as Autodesk.Revit.DB.Opening, OpeningInfo.OffsetInfo, wallsProfile, profileOfOpening, frame, wallsProfile.Host);
                }
                else
                {
                    OpeningInfo = new FrameOpeningInfo(opening, wallsProfile.ProfilePlane, OpeningInfo.OffsetInfo, profileOfOpening, frame, wallsProfile.Host);
                }
                // Restores the saved validity flags and extension info.
                OpeningInfo.IsBottomValid = bottomValid;
                OpeningInfo.IsTopValid = topValid;
                OpeningInfo.ExtensionInfo = extensionInfo;
                // The shaft flag is recomputed against the new info object.
                UpdateIsShaftLikeOpening(opening, OpeningInfo.IsOpeningFromProfile, frame.CommonWallFrameInfo.FrameHostSlope);
                // Curves follow the rebuilt info.
                UpdateInfoBase(frame, wallsProfile);
            }
        }

        /// <summary>
        /// Moves every member's curves onto the current opening geometry and stamps each manager
        /// with the opening UID so segments can be traced back.
        /// </summary>
        private void UpdateInfoBase(TotalFrame totalWallFrame, HostObjectProfileInLayer wallsProfile)
        {
            // Assigned in both the try and the catch, so it is always set before use below.
            Line headerPositionCurve;
            // Read once and stamped on every manager.
            string openingUid;

            // The header symbol is resolved at index 1 for the current layer width.
            try
            {
                // If the header symbol cannot be read, the catch sets the same top line directly
                // so headerPositionCurve is always assigned before trimming.
                var symbol = OpeningSettings.GetFramingSymbolHeader(wallsProfile.Host.Document, wallsProfile.GetCurrentLayerWidth(), 1);
                // The symbol's B is passed, but the curve is the opening's top line either way.
                headerPositionCurve = GetOpeningHeaderPositionCurve(totalWallFrame.CommonWallFrameInfo.FrameV, FramingBeamUtils.GetB(symbol));
                // Header and top support header stay on the same curve.
                OpeningHeader.TopSegment.ProfileCurve.SetCurve(headerPositionCurve);
                TopSupportHeader.TopSegment.ProfileCurve.SetCurve(headerPositionCurve);
            }
            catch
            {
                // Fallback places both headers on the plain top line.
                headerPositionCurve = _openingInfo.GetTopLine(totalWallFrame.CommonWallFrameInfo.FrameV);
                OpeningHeader.TopSegment.ProfileCurve.SetCurve(headerPositionCurve);
                TopSupportHeader.TopSegment.ProfileCurve.SetCurve(headerPositionCurve);
            }
            // The sill always follows the current bottom line.
            OpeningSill.BottomSegment.ProfileCurve.SetCurve(OpeningInfo.GetBottomLine(totalWallFrame.CommonWallFrameInfo.FrameV));

            // Same slope rules as InitOpening.
            if(IsSillShaftLikeAndMoveVertically())
                OpeningSill.FrameHostSlope = totalWallFrame.CommonWallFrameInfo.FrameHostSlope;

            if (IsHeaderShaftLikeAndMoveVertically())
                OpeningHeader.FrameHostSlope = totalWallFrame.CommonWallFrameInfo.FrameHostSlope;




            // Side lines are recomputed and trimmed at the header as in InitOpening.
            var leftCurve = _openingInfo.GetLeftLine(totalWallFrame.CommonWallFrameInfo.FrameV);
            var rightCurve = _openingInfo.GetRightLine(totalWallFrame.CommonWallFrameInfo.FrameV);

            // Trimmed at the header curve just computed.
            ModifyLeftRightCurveToRepresentHeaderFrame(ref leftCurve, ref rightCurve, headerPositionCurve);


            // Assumes KingStudsManager is not null; the other managers are null-checked.
            foreach (VerticalFrameSegment leftVf in KingStudsManager.LeftStuds.Segments)
            {
                // Each king segment on a side gets the same line.
                leftVf.ProfileCurve.SetCurve(leftCurve);
            }

            foreach (VerticalFrameSegment rightVf in KingStudsManager.RightStuds.Segments)
            {
                rightVf.ProfileCurve.SetCurve(rightCurve);
            }

            // The UID is read from the current info, after any rebuild.
            openingUid = OpeningInfo.OpeningUID;

            // Lets king segments be traced to this opening.
            KingStudsManager.AttachedToOpeningUid = openingUid;

            // Null trimmer managers are skipped.
            if (TrimmerStudsManager != null)
            {

                // Segments are read through GetLeftSegments and GetRightSegments rather than
                // LeftStuds and RightStuds.
                TrimmerStudsManager.GetLeftSegments().ForEach(vfs =>
                {
                    vfs.ProfileCurve.SetCurve(leftCurve);
                });

                TrimmerStudsManager.GetRightSegments().ForEach(vfs =>
                {
                    vfs.ProfileCurve.SetCurve(rightCurve);
                });
                // Stamps the trimmers with the opening UID.
                TrimmerStudsManager.AttachedToOpeningUid = openingUid;
            }


            // Only a null check, so top trimmers with zero counts are still moved.
            if (HasValidTopTrimmers())
            {
                foreach (VerticalFrameSegment leftVf in TopTrimmerStudsManager.LeftStuds.Segments)
                {
                    leftVf.ProfileCurve.SetCurve(leftCurve);
                }

                foreach (VerticalFrameSegment rightVf in TopTrimmerStudsManager.RightStuds.Segments)
                {
                    rightVf.ProfileCurve.SetCurve(rightCurve);
                }

                // Top trimmers are stamped only when the manager exists.
                TopTrimmerStudsManager.AttachedToOpeningUid = openingUid;
            }

            
            // The left side curve is rebuilt for top cripples.
            if (TopCrippleStudsManager != null)
            {
                // Symbol is null here, unlike InitOpening which passes the framing symbol.
                TopCrippleStudsManager.OpeningLeftSideCurve = new ProfileCurve(leftCurve, null);
                

                // Every top cripple segment on the left gets the left line.
                foreach (VerticalFrameSegment leftVf in TopCrippleStudsManager.LeftStuds.Segments)
                {
                    leftVf.ProfileCurve.SetCurve(leftCurve);

                }
                foreach (VerticalFrameSegment rightVf in TopCrippleStudsManager.RightStuds.Segments)
                {
                    rightVf.ProfileCurve.SetCurve(rightCurve);

                }
                // Cripples are stamped like the other managers.
                TopCrippleStudsManager.AttachedToOpeningUid = openingUid;
            }

            // Bottom trimmers follow the same side lines.
            if (BottomTrimmerStudsManager != null)
            {
                foreach (VerticalFrameSegment leftVf in BottomTrimmerStudsManager.LeftStuds.Segments)
                {
                    leftVf.ProfileCurve.SetCurve(leftCurve);
                }
                foreach (VerticalFrameSegment rightVf in BottomTrimmerStudsManager.RightStuds.Segments)
                {
                    rightVf.ProfileCurve.SetCurve(rightCurve);
                }
                // Bottom trimmers are stamped only when the manager exists.
                BottomTrimmerStudsManager.AttachedToOpeningUid = openingUid;
            }

            if (BottomCrippleStudsManager != null)
            {
                // As for top cripples, the symbol is null here.
                BottomCrippleStudsManager.OpeningLeftSideCurve = new ProfileCurve(leftCurve, null);


                foreach (VerticalFrameSegment leftVf in BottomCrippleStudsManager.LeftStuds.Segments)
                {
                    leftVf.ProfileCurve.SetCurve(leftCurve);
                }
                foreach (VerticalFrameSegment rightVf in BottomCrippleStudsManager.RightStuds.Segments)
                {
                    rightVf.ProfileCurve.SetCurve(rightCurve);
                }
                // Bottom cripples are stamped last.
                BottomCrippleStudsManager.AttachedToOpeningUid = openingUid;
            }
            

            


           
        }

        /// <summary>
        /// Copies the cripple settings into a joined-opening settings object; StudCount uses the
        /// singular count rather than StudCount.
        /// </summary>
        public static JoinedCrippleSettings GetCrippleData(CrippleStudManager topCrippleStudsManager)
        {
            // A new settings object, filled from the manager passed in.
            var res = new JoinedCrippleSettings();
            #region Top Cripple Studs

            // Uses the singular count from the manager.
            res.StudCount = topCrippleStudsManager.GetSingularCount();

            // Spacing is read from the top property whichever cripple manager is passed.
            res.Spacing = topCrippleStudsManager.TopCrippleStudSpacing;

            // Rotation and diagonal values are copied as stored.
            res.Rotate180 = topCrippleStudsManager.Rotate180First;
            res.DiagonalOffset = topCrippleStudsManager.TopCrippleDiagonalOffset;
            res.DiagonalPlacing = topCrippleStudsManager.DiagonalPlacingCripple;
            res.DistributeBySpacing = topCrippleStudsManager.DistributeBySpacing;
            res.PanelType = topCrippleStudsManager.CriplePanelType;
            // Panel and spacing types are copied unchanged.
            res.SpacingType = topCrippleStudsManager.SpacingType;

                #endregion

            // Independent of the manager after return.
            return res;
        }

        /// <summary>
        /// Получить ориентированный бокс проема (В зависимости от направления левый-правый по вектору)
        /// </summary>
        public OrientedXYZBox GetOpeningBox(TotalFrame frame, Document doc, XYZ direction, double wallThickness,
            XYZ boxFacingDirection, XYZ bottomToTopDirection, bool calculateRealBoxHeight = false,
            bool calculateRealBoxWidth = true, bool addWidthTolerance = true)
        {
            // A zero-size box returned when nothing else succeeds; its OpeningUID is set at the
            // end.
            var result = new OrientedXYZBox(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, boxFacingDirection, direction, false);
            try
            {
                // A joined opening's box spans all its members.
                if (IsJoinedOpening())
                {
                    // Null until the first member's points are read.
                    XYZ ppp1 = null;
                    XYZ ppp2 = null;
                    foreach (var joinedOpening in JoinedOpening.OpeningsInJoin)
                    {
                        XYZ firstP1, firstP2;
                        // Member boxes are read without real width, height or tolerance.
                        joinedOpening.GetThisBoxPointsInModel(frame, doc, direction, boxFacingDirection, bottomToTopDirection, out firstP1, out firstP2);

                        if (ppp1 != null && ppp2 != null)
                        {
                            // Grows the running corners to the min and max of old and new corners.
                            joinedOpening.JoinPoints(ppp1, ppp2, firstP1, firstP2, out ppp1, out ppp2);
                        }
                        else
                        {
                            // The first member seeds the running corners.
                            ppp1 = firstP1;
                            ppp2 = firstP2;
                        }
                    }

                    // Orders the corners along the direction so the left width goes to the first
                    // point.
                    if (new XYZ_ByDirectionComparer(direction).IsGreater(ppp1, ppp2))
                        SwapUtills.Swap(ref ppp1, ref ppp2);

                    // Joined boxes widen only when real width is requested.
                    if (calculateRealBoxWidth)
                    {
                        //Add side tool distances
                        ppp1 += direction.Negate() * JoinedOpening.GetSideWidth(doc, FrameSide.Left, frame);
                        // Example: side widths 0.2 and 0.3 move the two corners outward by those
                        // amounts along the direction.
                        ppp2 += direction * JoinedOpening.GetSideWidth(doc, FrameSide.Right, frame);
                    }

                    // Built from the two widened corners.
                    var res = new OrientedXYZBox(ppp1, ppp2, ppp1, ppp2, boxFacingDirection, direction, false);
                    return res;
                }

                // A null header skips this branch and returns the zero box.
                if (this.OpeningHeader != null)
                {
                    // Starts from the opening's own width.
                    double width = OpeningInfo.Width;

                    #region Copied from prev method


                    if (calculateRealBoxWidth)
                    {
                        if (TrimmerStudsManager != null)
                        {
                            // Trimmer widths on both sides are added.
                            width += TrimmerStudsManager.GetOffsetWidth(FrameSide.Left) + TrimmerStudsManager.GetOffsetWidth(FrameSide.Right);
                        }

                        var customKingManager = GetCustomKingManager(doc, frame);
                        if (customKingManager != null)
                        {
                            // Example: width 1.0 with trimmer widths 0.15 each side and king
                            // widths 0.1 each side gives 1.5.
                            width += customKingManager.GetOffsetWidth(FrameSide.Left) + customKingManager.GetOffsetWidth(FrameSide.Right);
                        }
                    }
                    if (addWidthTolerance)
                    {
                        // A fixed 0.01 is added to the width when requested, giving the box a
                        // small margin in model units.
                        width += 0.01;
                    }
                    // Both stay 0 unless real height is requested.
                    var topOffset = 0.0;
                    var bottomOffset = 0.0;
                    if (calculateRealBoxHeight)
                    {

                        // A failure leaves both offsets as reached, e.g. top set and bottom still
                        // 0.
                        try
                        {// - Doors dont have sill !!!
                            // Top: slope-adjusted top offset plus header height.
                            topOffset = GetTopOffset() + OpeningHeaderExtensions.GetHeaderHeight(new SharedSegmentAndHeader(this, doc, frame), false);
                            // Sill height read through the shared sill wrapper.
                            var bottomSillHeight = OpeningSillExtensions.GetSillHeight(new SharedSegmentAndSill(this, doc, frame.CommonWallFrameInfo.FrameV, frame.GetCurrentLayerWidth()), false);
                            // Bottom: slope-adjusted bottom offset plus sill height.
                            bottomOffset += GetBottomOffset() + bottomSillHeight;
                        }
                        catch
                        {

                        }

                    }

                    // The info builds the oriented box from the widened width and side offsets.
                    return OpeningInfo.GetOpeningBox(this, frame.CommonWallFrameInfo.FrameV, doc, width, OpeningInfo.OffsetInfo.LeftOffset, OpeningInfo.OffsetInfo.RightOffset, direction, wallThickness, boxFacingDirection, calculateRealBoxHeight,
                        topOffset, bottomOffset);
                    #endregion

                }
            }
            catch
            {

            }

            // The UID is set only on the fallback box.
            try
            {
                // Fails quietly if OpeningInfo is null.
                result.OpeningUID = OpeningInfo.OpeningUID;
            }
            catch { }

            return result;
        }

        /// <returns>Item1: Segment itself, Item2: Opening UID</returns>
        public List<Tuple<VerticalFrameSegment, string, string>> GetAllKingSegmentsWithOpeningUid()
        {
            // Item3 is null for this opening's own segments and the join's UID for joined ones.
            var res = new List<Tuple<VerticalFrameSegment, string, string>>();
            try
            {
                // This opening's own kings come first.
                if (KingStudsManager != null)
                {
                    res.AddRange(
                        KingStudsManager.GetAllSegmentsWithOpeningUid()
                            .Select(x => new Tuple<VerticalFrameSegment, string, string>(x.Item1, x.Item2, null)));
                }

                // Joined kings are appended with the join UID in Item3.
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetAllKingSegmentsWithOpeningUid()
                                .Select(x => new Tuple<VerticalFrameSegment, string, string>(x.Item1, x.Item2, JoinedOpening.OpeningUid)));
                }
            }
            catch
            {

            }
            return res;
        }

        /// <returns>Item1: Segment itself, Item2: Opening UID</returns>
        public List<Tuple<VerticalFrameSegment, string, string>> GetAllTrimmerSegmentsWithOpeningUid(bool takeJoinedMiddleTrimmer = true)
        {
            // Same layout as the king version: Item3 marks segments from a join.
            var res = new List<Tuple<VerticalFrameSegment, string, string>>();
            try
            {
                // This opening's own trimmers first.
                if (TrimmerStudsManager != null)
                {
                    res.AddRange(
                        TrimmerStudsManager.GetAllSegmentsWithOpeningUid()
                            .Select(x => new Tuple<VerticalFrameSegment, string, string>(x.Item1, x.Item2, null)));
                }

                // takeJoinedMiddleTrimmer is passed through to the join.
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetAllTrimmerSegmentsWithOpeningUid(takeJoinedMiddleTrimmer)
                                .Select(x => new Tuple<VerticalFrameSegment, string, string>(x.Item1, x.Item2, JoinedOpening.OpeningUid)));
                }
            }
            catch
            {

            }
            return res;
        }
        /// <summary>
        /// Получаем Стойки для обработки копинга
        /// По факту все, кроме стоек проёма, и кроме самых внешних стоек проёма (и обычных и обрешетки)
        /// </summary>
        public List<FamilyInstance> GetBeamsForCopingTopBottomTimmerAndCripple(Document doc, bool onlyTop = false, List<FamilyInstance> ridges = null)
        {
            // Any ridges passed in come first.
            var res = new List<FamilyInstance>();
            try
            {
                if (ridges != null)
                {
                    res.AddRange(ridges);
                }

                // Top cripples, then top trimmers, then the bottom pair unless onlyTop.
                res.AddRange(GetTopCrippleBeams(doc));
                res.AddRange(GetTopTrimerBeams(doc));
                // onlyTop skips the bottom cripples and trimmers.
                if (!onlyTop)
                {
                    res.AddRange(GetBottomCrippleBeams(doc));
                    res.AddRange(GetBottomTrimerBeams(doc));
                }
            }
            catch
            {

            }
            return res;
        }

        /// <summary>
        /// Kings of this opening, then of the join.
        /// </summary>
        public List<VerticalFrameSegment> GetAllKingStudSegments()
        {
            // Stays empty when there is no king manager and no join.
            var res = new List<VerticalFrameSegment>();
            if (KingStudsManager != null)
            {
                // The list returned by the manager becomes the result and is extended below.
                res = KingStudsManager.GetAllSegments();
            }
            if (IsJoinedOpening())
            {
                res.AddRange(JoinedOpening.GetAllKingStudSegments());
            }
            return res;
        }

        /// <summary>
        /// For a joined opening the join's list replaces this opening's trimmer segments instead of
        /// being appended; GetAllKingStudSegments appends.
        /// </summary>
        public List<VerticalFrameSegment> GetAllTrimmerStudSegments(bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {
            // Empty when there is no trimmer manager and no join.
            var res = new List<VerticalFrameSegment>();
            if (TrimmerStudsManager != null)
            {
                // This opening's trimmer segments, kept only when there is no join.
                res = TrimmerStudsManager.GetAllSegments();
            }

            if (IsJoinedOpening())
            {
                // For a joined opening only the join's list is returned.
                res = JoinedOpening.GetAllTrimmerStudSegments(includeJoinedOpeningMostLeftRightTrimmerManagers);

            }
            return res;
        }

        /// <summary>
        /// Like the segment version, the join's list replaces this opening's manager.
        /// </summary>
        public List<SingleTrimmerStudManager> GetAllTrimmerManagers(bool includeJoinedOpeningMostLeftRightTrimmerManagers = true)
        {
            // Empty when there is no trimmer manager and no join.
            var res = new List<SingleTrimmerStudManager>();
            if (TrimmerStudsManager != null)
            {
                res.Add(TrimmerStudsManager);
            }

            if (IsJoinedOpening())
            {
                // includeJoinedOpeningMostLeftRightTrimmerManagers is passed through to the join.
                res = JoinedOpening.GetAllTrimmerManagers(includeJoinedOpeningMostLeftRightTrimmerManagers);

            }
            return res;
        }



        /// <summary>
        /// Получаем Стойки для обработки копинга (ТОЛЬКО TRIMMER)
        /// По факту все, кроме стоек проёма, и кроме самых внешних стоек проёма
        /// </summary>
        public List<FamilyInstance> GetBeamsForCopingTrimmer(Document doc)
        {
            // Empty list without a trimmer manager.
            var res = new List<FamilyInstance>();

            if (TrimmerStudsManager != null)
            {

                // All trimmer beams of this opening; joined members are not read here.
                res = TrimmerStudsManager.GetAllBeams(doc);

            }


            return res;
        }

        /// <summary>
        /// Joined members come first. excludeKingsTrimmers skips only this opening's main kings and
        /// trimmers; onlyVertical skips headers, frames and sills.
        /// </summary>
        public IEnumerable<FamilyInstance> GetAllBeams(Document doc, bool onlyVertical = false, bool excludeKingsTrimmers = false)
        {
            // Order: joined members, kings, trimmers, headers and frames, sills, then top and
            // bottom trimmers and cripples.
            var res = new List<FamilyInstance>();
            try
            {
                // Joined members are added first with the same flags.
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetAllBeams(doc, onlyVertical, excludeKingsTrimmers));
                }

                // excludeKingsTrimmers skips only this opening's own main kings and trimmers.
                if (!excludeKingsTrimmers)
                {
                    if (KingStudsManager != null)
                    {
                        res.AddRange(KingStudsManager.GetAllBeams(doc));

                    }
                    if (TrimmerStudsManager != null)
                    {
                        res.AddRange(TrimmerStudsManager.GetAllBeams(doc));
                    }
                }

                // Horizontal members are skipped when only vertical studs are wanted.
                if (!onlyVertical)
                {
                    if (OpeningHeader != null)
                    {
                        // Header beams including braces.
                        res.AddRange(OpeningHeader.GetAllBeams(doc, true));
                    }

                    if (TopSupportHeader != null)
                    {
                        res.AddRange(TopSupportHeader.GetAllBeams(doc, true));
                    }
                    if (HeaderFrame != null)
                    {
                        res.AddRange(HeaderFrame.GetAllBeams(doc, true));
                    }

                    if (SillFrame != null)
                    {
                        res.AddRange(SillFrame.GetAllBeams(doc, true));
                    }

                    res.AddRange(GetSillBeams(doc, true));
                }
                // Top trimmers need configured counts here, while other getters only require a
                // non-null manager.
                if (HasTopTrimmers())
                {
                    res.AddRange(TopTrimmerStudsManager.GetAllBeams(doc));
                }
                // Bottom trimmers need only a non-null manager.
                if (BottomTrimmerStudsManager != null)
                {
                    res.AddRange(BottomTrimmerStudsManager.GetAllBeams(doc));
                }
                if (BottomCrippleStudsManager != null)
                {
                    res.AddRange(BottomCrippleStudsManager.GetAllBeams(doc));
                }
                if (TopCrippleStudsManager != null)
                {
                    // Top cripples come last.
                    res.AddRange(TopCrippleStudsManager.GetAllBeams(doc));
                }
            }
            catch
            {
                
            }
            // Partial list if a getter threw.
            return res;
        }


        /// <summary>
        /// Нужно для пересоздания проёма по профилю
        /// </summary>
        /// <param name="doc"></param>
        public void RefreshB(Document doc)
        {
            // Any failure stops the rest of the refresh silently.
            try
            {
                // Joined members refresh first.
                if (this.IsJoinedOpening())
                {
                    this.JoinedOpening.RefreshB(doc);
                }
                // Null-conditional calls skip missing managers.
                KingStudsManager?.RefreshB(doc);
                OpeningHeader?.RefreshB(doc);
                TopSupportHeader?.RefreshB(doc);
                // HasSills is a null check on the sill.
                if (HasSills())
                {
                    OpeningSill.RefreshB(doc);
                }

                TrimmerStudsManager?.RefreshB(doc);

                // Top trimmers refresh whenever the manager exists.
                if (HasValidTopTrimmers())
                {
                    TopTrimmerStudsManager.RefreshB(doc);
                }

                BottomTrimmerStudsManager?.RefreshB(doc);

                // Cripples are refreshed last.
                BottomCrippleStudsManager?.RefreshB(doc);

                TopCrippleStudsManager?.RefreshB(doc);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Бруски обрешетки и проема
        /// </summary>
        public List<FamilyInstance> GetTrimerBeams(Document doc)
        {
            // Trimmers of this opening, then of the join.
            var res = new List<FamilyInstance>();
            try
            {

                // This opening's trimmer beams come first.
                if (TrimmerStudsManager != null)
                {
                    res.AddRange(TrimmerStudsManager.GetAllBeams(doc));
                }
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetTrimerBeams(doc));
                }
            }
            catch
            {

            }
            return res;
        }

        /// <summary>
        /// Бруски обрешетки и проема для нагелей и гвоздей
        /// </summary>
        public List<FamilyInstance> GetTopTrimerBeams(Document doc)
        {
            // Top trimmers of this opening, then of the join.
            var res = new List<FamilyInstance>();
            try
            {
                // Any existing manager counts here, regardless of configured counts.
                if (HasValidTopTrimmers())
                {
                    res.AddRange(TopTrimmerStudsManager.GetAllBeams(doc));
                }
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetTopTrimerBeams(doc));
                }
                
                
            }
            catch
            {

            }
            return res;
        }
        public List<FamilyInstance> GetTopCrippleBeams(Document doc)
        {
            // Top cripple beams plus header frame ridge beams.
            var res = new List<FamilyInstance>();

            try
            {
                // Header frame ridge beams are added only when a top cripple manager exists.
                if (TopCrippleStudsManager != null)
                {
                    res.AddRange(TopCrippleStudsManager.GetAllBeams(doc));
                    if (HeaderFrame != null)
                        res.AddRange(HeaderFrame.GetTopCrippleRidgeBeams(doc));
                   
                }
                // The join's top cripples come last.
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetTopCrippleBeams(doc));
                }
            }
            catch { }

            return res;
        }

        public List<FamilyInstance> GetSillBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            // Sill beams of this opening, then of the join.
            var res = new List<FamilyInstance>();
            try
            {
                if (HasSills())
                {
                    // getHeaderBraceBeams is passed through to the sill.
                    res.AddRange(OpeningSill.GetAllBeams(doc, getHeaderBraceBeams));
                }
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetSillBeams(doc, getHeaderBraceBeams));
                }
            }
            catch
            {

            }
            return res;
        }

        public List<FamilyInstance> GetBottomCrippleBeams(Document doc)
        {
            // Bottom cripple beams plus sill frame ridge beams.
            var res = new List<FamilyInstance>();
            try
            {
                if (BottomCrippleStudsManager != null)
                {
                    res.AddRange(BottomCrippleStudsManager.GetAllBeams(doc));
                    // The sill frame's ridge beams are read through the method with the top
                    // cripple name.
                    if (SillFrame != null)
                        res.AddRange(SillFrame.GetTopCrippleRidgeBeams(doc));
                }
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetBottomCrippleBeams(doc));
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// Bottom trimmers first, then bottom cripples; both include joined members.
        /// </summary>
        public List<FamilyInstance> GetBeamsBelowSillBeams(Document doc)
        {
            var res = new List<FamilyInstance>();
            try
            {
                res.AddRange(GetBottomTrimerBeams(doc));
                res.AddRange(GetBottomCrippleBeams(doc));
            }
            catch { }
            return res;
        }
        /// <summary>
        /// Top trimmers first, then top cripples; both include joined members.
        /// </summary>
        public List<FamilyInstance> GetBeamsAboveHeaderBeams(Document doc)
        {
            var res = new List<FamilyInstance>();
            try
            {
                res.AddRange(GetTopTrimerBeams(doc));
                res.AddRange(GetTopCrippleBeams(doc));
            }
            catch { }
            return res;
        }

        public List<FamilyInstance> GetBottomTrimerBeams(Document doc)
        {
            // Bottom trimmers of this opening, then of the join.
            var res = new List<FamilyInstance>();
            try
            {
                if (BottomTrimmerStudsManager != null)
                {
                    res.AddRange(BottomTrimmerStudsManager.GetAllBeams(doc));
                }
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetBottomTrimerBeams(doc));
                }
            }
            catch
            {

            }
            return res;
        }
        /// <summary>
        /// Set getHeaderBraceBeams to false to leave out brace beams.
        /// </summary>
        public List<FamilyInstance> GetHeaderBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            // This opening's header first, then the join's headers.
            var res = new List<FamilyInstance>();
            try
            {
                if (OpeningHeader != null)
                {
                    res.AddRange(OpeningHeader.GetAllBeams(doc, getHeaderBraceBeams));
                }
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetHeaderBeams(doc, getHeaderBraceBeams));
                }
            }
            catch
            {

            }
            return res;
        }

        public List<FamilyInstance> GetTopSupportHeaderBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            // Support header beams of this opening, then of the join.
            var res = new List<FamilyInstance>();
            try
            {
                if (TopSupportHeader != null)
                {
                    res.AddRange(TopSupportHeader.GetAllBeams(doc, getHeaderBraceBeams));
                }
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetTopSupportHeaderBeams(doc, getHeaderBraceBeams));
                }
            }
            catch
            {

            }
            return res;
        }

        public List<FamilyInstance> GetHeaderFrameBeams(Document doc)
        {
            // Only this opening's header frame; joined members are not read.
            var res = new List<FamilyInstance>();
            try
            {
                if (HeaderFrame != null)
                {
                    res.AddRange(HeaderFrame.GetAllBeams(doc, true));
                }

            }
            catch
            {

            }
            return res;
        }

        public List<FamilyInstance> GetHeaderAndHeaderFrameBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            // The header list is extended with the frame beams, not copied.
            var res = GetHeaderBeams(doc, getHeaderBraceBeams);
            res.AddRange(GetHeaderFrameBeams(doc));
            return res;
        }

        public List<FamilyInstance> GetHeaderBraceBeams(Document doc)
        {
            // With braces, e.g. element ids {1,2,3}.
            var fullHeader = GetHeaderBeams(doc);
            var headerWithoutBrace = GetHeaderBeams(doc, false);
            // Keeps ids absent from the brace-free list, e.g. {1,2,3} minus {1,2} leaves {3}.
            return fullHeader.Where(x => headerWithoutBrace.All(y => y.Id != x.Id)).ToList();
        }
        public List<FamilyInstance> GetSillFrameBeams(Document doc)
        {
            // Only this opening's sill frame.
            var res = new List<FamilyInstance>();
            try
            {
                if (SillFrame != null)
                {
                    res.AddRange(SillFrame.GetAllBeams(doc, true));
                }

            }
            catch
            {

            }
            return res;
        }

        public List<FamilyInstance> GetSillAndSillFrameBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            // Sill list then sill frame beams, in that order.
            var res = GetSillBeams(doc, getHeaderBraceBeams);
            res.AddRange(GetSillFrameBeams(doc));
            return res;
        }

        public List<FamilyInstance> GetSillBraceBeams(Document doc)
        {
            // Same id difference as for headers, applied to sill beams.
            var fullHeader = GetSillBeams(doc);
            var headerWithoutBrace = GetSillBeams(doc, false);
            return fullHeader.Where(x => headerWithoutBrace.All(y => y.Id != x.Id)).ToList();
        }

        public List<FamilyInstance> GetKingBeams(Document doc)
        {
            // Kings of this opening, then of the join.
            var res = new List<FamilyInstance>();
            try
            {
                if (KingStudsManager != null)
                {
                    res.AddRange(KingStudsManager.GetAllBeams(doc));
                }
                if (IsJoinedOpening())
                {
                    res.AddRange(JoinedOpening.GetKingBeams(doc));
                }
            }
            catch
            {

            }
            return res;
        }

        /// <summary>
        /// Returns pairs of left and right innermost studs, one pair per trimmer index, then one
        /// pair of first king beams. SillToHeader trimmers are skipped unless that leaves no left
        /// trimmers and no left kings.
        /// </summary>
        public List<List<FamilyInstance>> GetMostInsideTrimmerOrKingStuds(Document doc)
        {

            // Each inner list is a left-right pair, except the king entry, which can hold one or
            // two beams.
            var res = new List<List<FamilyInstance>>();
            try
            {
                // A null document gives an empty result.
                if (doc != null)
                {
                    if (TrimmerStudsManager != null)
                    { 

                        try
                        {
                            // Filters out trimmer managers of the SillToHeader type.
                            Predicate<TrimmerStudManager> unlessSillToHeader = (x) => { return x.TrimmersType != TrimmerType.SillToHeader; };


                            var leftMostTrimmers = TrimmerStudsManager.GetLeftBeams(doc, unlessSillToHeader);
                            var rightMostTrimmers = TrimmerStudsManager.GetRightBeams(doc, unlessSillToHeader);

                            // When the filter leaves no left trimmers and there are no left kings,
                            // the unfiltered lists are used.
                            if (!leftMostTrimmers.Any() && !KingStudsManager.GetLeftBeams(doc).Any())
                            {
                                leftMostTrimmers = TrimmerStudsManager.GetLeftBeams(doc);
                                rightMostTrimmers = TrimmerStudsManager.GetRightBeams(doc);
                            }


                            // Example: two trimmers per side give pairs [L0,R0] and [L1,R1].
                            for (int i = 0; i < leftMostTrimmers.Count; i++)
                            {
                                var shedule = new List<FamilyInstance>();
                                shedule.Add(leftMostTrimmers[i]);
                                // Assumes the right list is at least as long as the left;
                                // otherwise the catch drops the remaining pairs.
                                shedule.Add(rightMostTrimmers[i]);
                                res.Add(shedule);
                                
                            }
                        }
                        catch { }

                        
                    }
                    if (KingStudsManager != null)
                    {
                        try
                        {
                            // The king entry gets one beam per side that has a segment.
                            var shedule = new List<FamilyInstance>();
                            var segment = KingStudsManager.GetLeftSegment();
                            if (segment != null)
                            {
                                // First beam of the left king segment; an empty segment throws and
                                // the king entry is skipped.
                                shedule.Add(segment.GetAllBeams(doc).First());
                            }

                            segment = KingStudsManager.GetRightSegment();
                            if (segment != null)
                            {
                                 shedule.Add(segment.GetAllBeams(doc).First());
                            }
                            // Added even if empty, when neither side has a segment.
                            res.Add(shedule);
                        }
                        catch { }



                    }
                }
            }
            catch
            {

            }
            return res;

        }



        /// <summary>
        /// Outermost stud on a side: the last king beam passing the filter, falling back to the
        /// last trimmer beam. A null filter accepts everything.
        /// </summary>
        public FamilyInstance GetMostOutsideTrimmerOrKingStud(Document doc, FrameSide side, Func<FamilyInstance, bool> additionalFilter)
        {
            // Null when nothing matches or the document is null.
            FamilyInstance res = null;
            try
            {

                if (doc != null)
                {
                    if (additionalFilter == null)
                    {
                        // A null filter accepts every beam.
                        additionalFilter = (e) => { return true; };
                    }

                    // A joined opening uses the join's outermost left or right managers.
                    if (IsJoinedOpening())
                    {
                        
                        if (side == FrameSide.Left)
                        {
                            // The last king passing the filter, then the last trimmer.
                            res = JoinedOpening?.LeftKingManager?.GetAllBeams(doc)
                                .Where(additionalFilter).LastOrDefault();
                            if (res == null)
                                res = JoinedOpening?.LeftTrimmerManager?.GetAllBeams(doc)
                                .Where(additionalFilter).LastOrDefault();
                            
                        }
                        else
                        {
                            res = JoinedOpening?.RightKingManager?.GetAllBeams(doc)
                                .Where(additionalFilter).LastOrDefault();
                            if (res == null)
                                res = JoinedOpening?.RightTrimmerManager?.GetAllBeams(doc)
                                .Where(additionalFilter).LastOrDefault();
                        }
                    }
                    else
                    {
                        // Kings are searched first; trimmers only if no king matched.
                        if (KingStudsManager != null)
                        {
                            if (side == FrameSide.Left) res = KingStudsManager.GetLeftBeams(doc)
                                .Where(additionalFilter).LastOrDefault();
                            else res = KingStudsManager.GetRightBeams(doc)
                                .Where(additionalFilter).LastOrDefault();
                        }
                        // Reached only when no king passed the filter.
                        if (TrimmerStudsManager != null && res == null)
                        {
                            try
                            {
                                if (side == FrameSide.Left) res = TrimmerStudsManager.GetLeftBeams(doc)
                                    .Where(additionalFilter).LastOrDefault();
                                else res = TrimmerStudsManager.GetRightBeams(doc)
                                    .Where(additionalFilter).LastOrDefault();
                            }
                            catch { }
                        }

                       

                    }


                }
            }
            catch
            {

            }


            return res;
        }

        /// <summary>
        /// Innermost stud on a side: first trimmer passing the filter, then first king; the reverse
        /// order of the outermost search.
        /// </summary>
        public FamilyInstance GetMostInsideTrimmerOrKingStud(Document doc, FrameSide side, Func<FamilyInstance, bool> additionalFilter = null)
        {
            // Null when nothing matches or the document is null.
            FamilyInstance res = null;
            try
            {

                if (doc != null)
                {
                    if (additionalFilter == null)
                    {
                        // A null filter accepts every beam.
                        additionalFilter = (e) => { return true; };
                    }

                    if (IsJoinedOpening())
                    {

                        if (side == FrameSide.Left)
                        {
                            // The first trimmer passing the filter, then the first king.
                            res = JoinedOpening?.LeftTrimmerManager?.GetAllBeams(doc)
                                .Where(additionalFilter).FirstOrDefault();
                            if (res == null)
                                res = JoinedOpening?.LeftKingManager?.GetAllBeams(doc)
                                .Where(additionalFilter).FirstOrDefault();

                        }
                        else
                        {
                            res = JoinedOpening?.RightTrimmerManager?.GetAllBeams(doc)
                                .Where(additionalFilter).FirstOrDefault();
                            if (res == null)
                                res = JoinedOpening?.RightKingManager?.GetAllBeams(doc)
                                .Where(additionalFilter).FirstOrDefault();
                        }
                    }
                    else
                    {
                        // Trimmers first, then kings only if no trimmer matched.
                        if (TrimmerStudsManager != null)
                        {
                            try
                            {
                                if (side == FrameSide.Left) res = TrimmerStudsManager.GetLeftBeams(doc)
                                    .Where(additionalFilter).FirstOrDefault();
                                else res = TrimmerStudsManager.GetRightBeams(doc)
                                    .Where(additionalFilter).FirstOrDefault();
                            }
                            catch { }
                        }
                        // Reached only when no trimmer passed the filter.
                        if (KingStudsManager != null && res == null)
                        {
                            if (side == FrameSide.Left) res = KingStudsManager.GetLeftBeams(doc)
                                .Where(additionalFilter).FirstOrDefault();
                            else res = KingStudsManager.GetRightBeams(doc)
                                .Where(additionalFilter).FirstOrDefault();
                        }



                    }


                }
            }
            catch
            {

            }


            return res;
        }






        public bool HasSills()
        {
            // True on any object whose sill is non-null, including the default sill.
            return OpeningSill != null;
        }

        public bool HasSillBeams(Document doc)
        {
            // Joined sill beams count too, since GetSillBeams walks the join.
            return OpeningSill != null && GetSillBeams(doc, true).Any();
        }

        /// <summary>
        /// For joined openings only the first shared sill segment is read; null anywhere in that
        /// chain gives null.
        /// </summary>
        internal FamilyInstance GetMostBottomSillBeam(Document doc)
        {
            if (IsJoinedOpening())
            {
                // The first shared sill of the join stands for all members.
                return JoinedOpening?.SillPool?.SharedSegments?.FirstOrDefault()?.Sill?.GetMostBottomSillBeam(doc, true);
            }
            // A plain opening reads its own sill, which is assumed non-null.
            return OpeningSill.GetMostBottomSillBeam(doc, true);
        }
        internal FamilyInstance GetMostTopSillBeam(Document doc)
        {
            if (IsJoinedOpening())
            {
                return JoinedOpening?.SillPool?.SharedSegments?.FirstOrDefault()?.Sill?.GetMostTopSillBeam(doc);
            }
            return OpeningSill.GetMostTopSillBeam(doc);
        }


        internal FamilyInstance GetMostBottomHeaderBeam(Document doc)
        {
            if (IsJoinedOpening())
            {
                // The first shared header of the join is read.
                return JoinedOpening?.HeaderPool?.SharedSegments?.FirstOrDefault()?.Header?.GetFirstHeaderBeam(doc);
            }
            return OpeningHeader.GetFirstHeaderBeam(doc);
        }

        internal FamilyInstance GetMostTopTopBeam(Document doc)
        {
            if (IsJoinedOpening())
            {
                // Last header beam of the first shared header; true is passed as the second
                // argument.
                return JoinedOpening?.HeaderPool?.SharedSegments?.FirstOrDefault()?.Header
                    ?.GetLastHeaderBeam(doc, true);
            }
            return OpeningHeader.GetLastHeaderBeam(doc, true);
        }
        
        public bool HasTrimmers()
        {
            // The manager decides whether it holds trimmers.
            return TrimmerStudsManager != null && TrimmerStudsManager.HasTrimmers();
        }

        public bool HasTrimmerBeams(Document doc)
        {
            try
            {
                // Any failure reads as no trimmer beams.
                return GetTrimerBeams(doc).Count > 0;
            }
            catch
            {

            }
            return false;
        }

        public bool HasKingBeams()
        {
            // True if either side has a configured king count.
            return HasKingBeams(FrameSide.Left) || HasKingBeams(FrameSide.Right);
        }

        /// <summary>
        /// Counts come from OpeningSettings, not from the manager, so a manager with beams but zero
        /// configured count reports false.
        /// </summary>
        public bool HasKingBeams(FrameSide side)
        {
            return KingStudsManager != null && OpeningSettings.CustomKingType.HasCount(side);
        }

        /// <summary>
        /// Only checks for a manager; HasTopTrimmers also needs configured counts.
        /// </summary>
        internal bool HasValidTopTrimmers()
        {
            return TopTrimmerStudsManager != null;
        }


        /// <summary>
        /// True if either side has a configured top trimmer count.
        /// </summary>
        internal bool HasTopTrimmers()
        {
            return HasTopTrimmers(FrameSide.Left) || HasTopTrimmers(FrameSide.Right);
        }


        internal bool HasTopTrimmers(FrameSide side)
        {
            // Configured counts come from OpeningSettings.
            return TopTrimmerStudsManager != null && OpeningSettings.CustomTopTrimmerType.HasCount(side);
        }
        internal bool HasBottomTrimmers(Document doc)
        {
            return HasBottomTrimmers(FrameSide.Left) || HasBottomTrimmers(FrameSide.Right);
        }
        internal bool HasBottomTrimmers(FrameSide side)
        {
            // Like top trimmers, needs a manager and a configured count.
            return BottomTrimmerStudsManager != null && OpeningSettings.CustomBottomTrimmerType.HasCount(side);
        }






        /// <summary>
        /// Получаем самую левую точку, Самую правую точку в зависимости от направления.
        /// </summary>
        public void GetThisBoxPointsInModel(TotalFrame totalWallFrame, Document doc, XYZ leftToRight, XYZ facing,
            XYZ bottomtoTop, out XYZ PPP1, out XYZ PPP2)
        {
            // A fixed value passed as wallThickness.
            const double someRatioBetweenBoxFacingDirectionAndToHostPage = 5;
            // Reads the plain box: no real height, no real width and no tolerance.
            OrientedXYZBox box = GetOpeningBox(totalWallFrame, doc,
                leftToRight,
                someRatioBetweenBoxFacingDirectionAndToHostPage,
                facing, bottomtoTop, false, false, false);

            // The corners are in box coordinates.
            box.GetBoxPointsTransformed(out XYZ firstPPP, out XYZ lastPPP);
            var minPPP = PointUtils.GetXYZMinFromMany(firstPPP, lastPPP);
            // Example: (2,0,1) and (1,0,3) give min (1,0,1) and max (2,0,3).
            lastPPP = PointUtils.GetXYZMaxFromMany(firstPPP, lastPPP);
            firstPPP = minPPP;
            // Maps both sorted corners into model coordinates.
            var transform = box.GetTransform();
            PPP1 = transform.OfPoint(firstPPP);
            PPP2 = transform.OfPoint(lastPPP);
        }

        /// <summary>
        /// Combines two point pairs into the min and max corners of all four points.
        /// </summary>
        public void JoinPoints(XYZ firstP1, XYZ firstP2, XYZ secondP1, XYZ secondP2, out XYZ p1, out XYZ p2)
        {
            // Example: pairs (0,0,0)-(1,1,1) and (2,-1,0)-(3,0,2) give (0,-1,0) and (3,1,2).
            p1 = PointUtils.GetXYZMinFromMany(secondP1, secondP2, firstP1, firstP2);
            p2 = PointUtils.GetXYZMaxFromMany(secondP1, secondP2, firstP1, firstP2);
        }


        /// <summary>
        /// prioritizeWindows has no effect; the join's list is returned as stored.
        /// </summary>
        internal List<FrameOpening> GetSingleFrameOpenings(bool prioritizeWindows = false)
        {
            // A joined opening returns its member list itself, not a copy.
            if (this.IsJoinedOpening())
            {

                if (prioritizeWindows)
                {
                    for (int i = this.JoinedOpening.OpeningsInJoin.Count - 1; i >= 0; i--)
                    {
                        
                    }
                }
                return JoinedOpening.OpeningsInJoin;
            }
            // A single opening returns a new list holding itself.
            return new List<FrameOpening>() { this };
        }

        /// <summary>
        /// A JoinedOpening with an empty or null list counts as not joined.
        /// </summary>
        internal bool IsJoinedOpening()
        {
            // Example: a join with zero members is not joined, so queries use this opening's own
            // managers.
            return JoinedOpening != null && JoinedOpening.OpeningsInJoin != null && JoinedOpening.OpeningsInJoin.Count > 0;
        }




        /// <summary>
        /// Returns the opening element's category only for doors, windows and two further fixed
        /// categories; anything else or a failure gives a fixed default category.
        /// </summary>
        public BuiltInCategory GetOpeningCategory(Document doc)
        {
            // Fixed fallback category when no listed category matches.
            var builtInCategoryOfOpening = (BuiltInCategory)(-2000997);
            try
            {
                // The opening element from the document; null keeps the fallback.
                var ifOp = OpeningInfo.GetOpening(doc);
                if (ifOp != null)
                {
                    // A null category throws and falls back to the default.
                    var builtIns = (BuiltInCategory)ifOp.Category.Id.IntegerValue;
                    if (builtIns == BuiltInCategory.OST_Doors
                        || builtIns == BuiltInCategory.OST_Windows
                        || builtIns == (BuiltInCategory)(-2000897)
                        || builtIns == (BuiltInCategory)(-2000996))
                    {
                        // Returned only for the four listed categories.
                        return builtIns;
                    }

                }
            }
            catch
            {

            }
            return builtInCategoryOfOpening;
        }

        /// <summary>
        /// Profile openings and generic-model elements are not standard; an exception gives false,
        /// while a missing element gives true.
        /// </summary>
        public bool IsStandartRevitOpening(Document doc)
        {
            try
            {
                // Profile openings are never standard.
                if (OpeningInfo.IsOpeningFromProfile) return false;
                var opening = OpeningInfo.GetOpening(doc);
                // A missing element falls through to true.
                if (opening != null && opening.Category.Id.IntegerValue == (int)BuiltInCategory.OST_GenericModel)
                {
                    return false;
                }
                return true;
            }
            catch { }
            // Reached only after an exception.
            return false;
        }




        public double GetTopOffset(bool addRecalculatedOffsets = true)
        {
            // Uses the host slope stored in the skylight info.
            return GetTopOffset(OpeningInfo.SkylightOpeningInfo.FrameHostSlope, addRecalculatedOffsets);
        }

        /// <summary>
        /// Shaft-like headers that rotate by slope move by half the layer width times tan(slope),
        /// e.g. width 0.5 at 45° adds 0.25. Skylight headers on sloped hosts use the distance to
        /// the measure layer times tan(90° − slope).
        /// </summary>
        public double GetTopOffset(double slope, bool addRecalculatedOffsets = true)
        {
            // The null-conditional check covers OpeningInfo here but not in the parameterless
            // overload, which reads SkylightOpeningInfo first.
            if (addRecalculatedOffsets && OpeningInfo?.SkylightOpeningInfo != null)
            {
                // Shaft-like header rotating by slope: shift by half the layer width times
                // tan(slope), slope in radians.
                if (IsHeaderShaftLikeButMoveAsRotated())
                {
                    // Uses the slope argument, while the skylight branch below uses the stored
                    // host slope.
                    var offsetY = OpeningInfo.SkylightOpeningInfo.CurrentLayerWidth / 2 * Math.Tan(slope);
                    return OpeningInfo.OffsetInfo.TopOffset + offsetY;
                }
                // Skylight move applies only to non-shaft openings on a sloped host.
                if (CanApplyHeaderSkylightMove()
                    && !DoubleUtilities.IsDoublesEqual(OpeningInfo.SkylightOpeningInfo.FrameHostSlope, 0))
                {
                    // Example: top offset 0.1, distance 0.3, slope π/6 gives 0.1 + 0.3·tan(π/3) ≈
                    // 0.62.
                    return OpeningInfo.OffsetInfo.TopOffset +
                           OpeningInfo.SkylightOpeningInfo.DistanceFromCurrentBottomToMeasureLayerTop
                           * Math.Tan(Math.PI / 2 -
                                      OpeningInfo.SkylightOpeningInfo
                                          .FrameHostSlope);
                }
            }

            // Plain stored offset when no recalculation applies.
            return OpeningInfo.OffsetInfo.TopOffset;
        }

        /// <summary>
        /// Sills use tan(slope) in both branches, unlike the header which uses the complementary
        /// angle for skylight moves. Non-shaft sills not rotated by slope also take the half-width
        /// shift.
        /// </summary>
        public double GetBottomOffset(bool addRecalculatedOffsets = true)
        {
            // Requires skylight info; without it the stored bottom offset is returned.
            if (addRecalculatedOffsets && OpeningInfo.SkylightOpeningInfo != null)
            {
                // Example: layer width 0.4 and slope π/4 add 0.2 to the bottom offset.
                if (IsSillShaftLikeButMoveAsRotated() || IsSillNotShaftLikeAndNotBySlope())
                {
                    var offsetY = OpeningInfo.SkylightOpeningInfo.CurrentLayerWidth / 2 *
                                  Math.Tan(OpeningInfo.SkylightOpeningInfo.FrameHostSlope);
                    return OpeningInfo.OffsetInfo.BottomOffset + offsetY;
                }
                // Skylight move for non-shaft openings on a sloped host.
                if (CanApplySillSkylightMove()
                    && !DoubleUtilities.IsDoublesEqual(OpeningInfo.SkylightOpeningInfo.FrameHostSlope, 0))
                {
                    // Example: distance 0.3 and slope π/6 add 0.3·tan(π/6) ≈ 0.17.
                    return OpeningInfo.OffsetInfo.BottomOffset +
                           OpeningInfo.SkylightOpeningInfo.DistanceFromCurrentBottomToMeasureLayerTop
                           * Math.Tan(OpeningInfo.SkylightOpeningInfo.FrameHostSlope);
                }
            }

            // Plain stored offset when no recalculation applies.
            return OpeningInfo.OffsetInfo.BottomOffset;
        }

        public bool CanApplySillSkylightMove()
        {
            // Skylight sills on shaft-like openings do not take the skylight move.
            return OpeningSill.IsSkylightLike && !OpeningInfo.IsShaftLikeOpening;
        }

        public bool CanApplyHeaderSkylightMove()
        {
            // Same rule for headers.
            return OpeningHeader.IsSkylightLike && !OpeningInfo.IsShaftLikeOpening;
        }

        public bool IsSillShaftLikeButMoveAsRotated()
        {
            // Shaft-like sill rotating by slope takes the half-width shift in GetBottomOffset.
            return OpeningInfo.IsShaftLikeOpening && OpeningSill.RotateBySlope;
        }

        public bool IsSillNotShaftLikeAndNotBySlope()
        {
            // Non-shaft sill not rotated by slope also takes the half-width shift.
            return !OpeningInfo.IsShaftLikeOpening && !OpeningSill.RotateBySlope;
        }

        /// <summary>
        /// True whenever the sill does not rotate by slope, whether or not the opening is
        /// shaft-like.
        /// </summary>
        public bool IsSillShaftLikeAndMoveVertically()
        {
            // Only the rotate flag is read.
            if (!OpeningSill.RotateBySlope) return true;
            return false;
        }

        public bool IsHeaderShaftLikeButMoveAsRotated()
        {
            // Shaft-like header rotating by slope takes the half-width shift in GetTopOffset.
            return OpeningInfo.IsShaftLikeOpening && OpeningHeader.RotateBySlope;
        }

        public bool IsHeaderShaftLikeAndMoveVertically()
        {
            // Both conditions are needed before the header receives the host slope.
            return !OpeningHeader.RotateBySlope && OpeningInfo.IsShaftLikeOpening;
        }

        /// <summary>
        /// A copy of the stored offsets with top and bottom replaced by the slope-adjusted values.
        /// </summary>
        public OffsetInfo GetOffsetInfoWithRecalculations()
        {
            // The copy keeps the side offsets unchanged.
            var res = new OffsetInfo(OpeningInfo.OffsetInfo);
            // Top and bottom use the defaults, so recalculated offsets are included.
            res.TopOffset = GetTopOffset();
            res.BottomOffset = GetBottomOffset();
            return res;
        }


        /// <summary>
        /// Set true only by the outline constructor.
        /// </summary>
        public bool IsProfileOpening { get { return _isProfileOpening; } set { _isProfileOpening = value; } }

        /// <summary>
        /// Not serialised; a deserialised object has no outline until the profile branch of
        /// UpdateInfo rebuilds it.
        /// </summary>
        [XmlIgnore]
        public ExtendedOutline OpeningOutline { get { return _openingOutline; } set { _openingOutline = value; } }

        /// <summary>
        /// Lazily loads default settings from the current configuration using the element width;
        /// this needs _doc and a resolvable opening, so objects built by the parameterless
        /// constructor can fail here.
        /// </summary>
        public DefaultOpeningFrameInfoBase OpeningSettings
        {
            get
            {
                // Loaded only once; later reads return the stored settings.
                if (_openingSettings == null)
                {
                    // Uses the current default configuration, not the frame's.
                    var defaultConfig = DefaultConfig.Config.DefaultConfigurationName.GetCurrentConfig();

                    // _doc is null after the parameterless constructor.
                    var opening = OpeningInfo.GetOpening(_doc);
                    var width = FrameOpeningUtils.GetWidth(opening);
                    // The lookup data uses empty names, wood, non-bearing, window type and an
                    // invalid join type, so it can differ from settings chosen by a constructor.
                    _openingSettings = defaultConfig.GetDefaultOpeningFramingSettings(new FrameConfigurationData("",
                        "", DefaultConfig.Config.ConfigurationType.Wood, BearingType.NonBearing, WallOpeningType.Window,
                        OpeningModel.OpeningOpeningJoinType.Invalid), opening, width);
                }

                return _openingSettings;
            }
            // Setting null makes the next read load defaults again.
            set { _openingSettings = value; }
        }
    }
}
