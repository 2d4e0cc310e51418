/*
 * Extends the top and bottom plate beams of a wall frame into the frame of a wall joined at either
 * core end of that wall. Extend checks each core end and looks up the joined wall's frame in the
 * same compound layer. It then confirms that both frames have flat plate segments at matching
 * heights and picks, per plate row, the beam nearest a plane through the core end point. Those
 * beams go to a V, L or free-L join extender chosen by the join type, and for F joins a second
 * wall found at the same end gets the same treatment. Frame, ConnectionInfo and CurrentWallProfile
 * are set once in the constructor and shared by every instance method, and exceptions are
 * swallowed at each level, so a failure leaves that corner unextended.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update {
    using Classes.Profile;
    using Classes.Utils;
    using FramingExtensions4D.Classes.DataClasses;
    using FramingExtensions4D.Classes.DataClasses.Profile;
    using FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
    using FramingExtensions4D.Classes.Profile;
    using FramingExtensions4D.Classes.Utils;
    using FramingExtensions4D.Frame.Beams;
    using FramingExtensions4D.Frame.Layers;
    using Geometry;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using MideLia.CompoundStructureExtensions.Classes;
    using MideLia.Revit.Extentions.BID.WallJoins.Enums;
    using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
    using Utilities;
    using MideLia.CollectionExtensions;

    public class TopBottomExtender {
        /// <summary>
        /// The frame being worked on; its plates are the current side of every extension, and its
        /// FramePanels setting decides whether Extend does anything.
        /// </summary>
        private TotalFrame Frame { get; set; }

        /// <summary>
        /// Holds the join info and core point for both ends of the wall; either join info can be
        /// null, which the per-end methods check before use.
        /// </summary>
        private CoreConnectionInfo ConnectionInfo { get; set; }

        /// <summary>
        /// Its NeededLayer picks which compound layer of the joined wall is looked up, and the
        /// whole profile is passed to SpecialCase for the L-type test.
        /// </summary>
        private HostObjectProfileInLayer CurrentWallProfile { get; set; }

        public TopBottomExtender(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile) {
            Frame = frame;
            ConnectionInfo = connectionInfo;
            CurrentWallProfile = wallsProfile;
        }

        /// <summary>
        /// Runs only when the current frame is not framed as panels. Both top extensions run before
        /// either bottom one, and an end is skipped when its connection counts as 0 or 180 degrees.
        /// </summary>
        public void Extend() {
            try {
                if (Frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels == false) {
                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(ConnectionInfo.CoreStartInfo)) {
                        ExtendTop(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
                    }

                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(ConnectionInfo.CoreEndInfo)) {
                        ExtendTop(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
                    }

                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(ConnectionInfo.CoreStartInfo)) {
                        ExtendBottom(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
                    }

                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(ConnectionInfo.CoreEndInfo)) {
                        ExtendBottom(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
                    }
                }
            } catch {
                // ignored
            }
        }

        /// <summary>
        /// Bottom counterpart of the outer ExtendTop: it resolves the joined wall's frames and
        /// hands them to the inner overload, once for _wall1 and, for F joins, once more for a wall
        /// found by SpecialCase.
        /// </summary>
        private void ExtendBottom(WallJoinInfo connectionInfo, XYZ coreEndPoint)
        {
            try {
                // No join recorded at this end, so there is nothing to extend.
                if (connectionInfo == null) {
                    return;
                }

                // Proceeds only for an L-type wall join that is actually joined, and only when the
                // current frame passes the single-frame bottom check of at least two bottom plates
                // with level segments.
                if (IsJoiningTypeOfWallsAllowed(connectionInfo)
                    && connectionInfo._connectionType != WallConnectionType.NotJoined 
                    && ValidateForExtendingBottom(Frame)) {
                    // Profile of the joined wall (_wall1) in the layer this wall's profile needs;
                    // a null from GetCurrentLayer means that wall has no matching layer, so
                    // nothing is extended.
                    var wall0Profile = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo._wall1,
                        CurrentWallProfile.NeededLayer, null);
                    var frameInLayer = wall0Profile.GetCurrentLayer();
                    if (frameInLayer != null)
                    {
                        var doc = connectionInfo._wall1.Document;
                        // All frames hosted by the joined wall; the inner overload picks the one
                        // whose layer matches frameInLayer.
                        var individualFrames = TotalFrameUtils.GetTotalFramesFromElement(connectionInfo._wall1);
                        ExtendBottom(connectionInfo, coreEndPoint, frameInLayer, doc, individualFrames);
                        // For an F join another wall may meet this wall at the same end; its frame
                        // in the same layer is extended too, using the same core point and layer.
                        if (WallJoinTypeUtils.IsFJoin(connectionInfo._wall0JoinType))
                        {
                            var special = SpecialCase(doc, connectionInfo._wall0, connectionInfo._wall0End,
                                connectionInfo._wall1, CurrentWallProfile);
                            if (special != null)
                            {
                                individualFrames = TotalFrameUtils.GetTotalFramesFromElement(special);
                                ExtendBottom(connectionInfo, coreEndPoint, frameInLayer, doc, individualFrames);
                            }
                        }
                    }
                }
            } catch {
                // ignored
            }
        }

        private void ExtendBottom(WallJoinInfo connectionInfo, XYZ coreEndPoint,
            CompoundStructureLayerInfo intersectingLayer, Document doc, List<TotalFrame> frames)
        {
            // Find returns the first frame whose layer equals intersectingLayer; a null list or no
            // match ends the method without changes.
            var connectingFrame =
                frames?.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));
            // Both frames must pass their own single-frame check and the two-frame check, which
            // adds matching plate counts and heights within tolerance.
            if (connectingFrame != null && ValidateForExtendingBottom(connectingFrame) &&
                !connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels &&
                ValidateForExtendingBottom(Frame, connectingFrame)) {
                // Each out string reports which end of that frame's picked beams is to be
                // lengthened: one for the connecting frame, one for the current frame.
                var endForExtending = "";
                var beamsForExtending = GetBeamsForExtendingBottom(connectingFrame, doc, out endForExtending, coreEndPoint);

                var endForExtendingCurrent = "";
                var beamsForExtendingCurrent = GetBeamsForExtendingBottom(this.Frame, doc, out endForExtendingCurrent, coreEndPoint);


                // The branch reads _wall0JoinType, while the entry check used _wallJoinType. The V
                // extender also needs both frames' bottom plate heights; the L extenders get the
                // document instead.
                if (WallJoinTypeUtils.IsVJoin(connectionInfo._wall0JoinType))
                {
                    new TopBottomVJoinExtender().ExtendV(connectionInfo, beamsForExtendingCurrent, endForExtendingCurrent,
                        endForExtending, beamsForExtending, Frame.GetBottom_Plate_h(), connectingFrame.GetBottom_Plate_h(), Frame, connectingFrame);
                }
                else if (WallJoinTypeUtils.IsLJoin(connectionInfo._wall0JoinType))
                {
                    new TopBottomLJoinExtender().ExtendL(doc, beamsForExtendingCurrent, endForExtendingCurrent,
                        endForExtending, beamsForExtending, this.Frame, connectingFrame);
                }
                else
                {
                    new TopBottomLJoinExtender().ExtendLFree(doc, beamsForExtendingCurrent, endForExtendingCurrent,
                        endForExtending, beamsForExtending, this.Frame, connectingFrame);
                }

                // Only the connecting frame's picked beams get their formulas recalculated here,
                // for both ends.
                CalculateFormulasForConnectedFrame(beamsForExtending, connectingFrame);
            }
        }

        /// <summary>
        /// Flattens every row's beam list and runs the auto-parameter filler on each plate of the
        /// connecting frame, for both ends; any exception that reaches this method is swallowed.
        /// </summary>
        private void CalculateFormulasForConnectedFrame(List<Tuple<int, List<FamilyInstance>>> beamsForExtendingConnectingFrame, TotalFrame connectingFrame)
        {
            try {
                beamsForExtendingConnectingFrame.SelectMany(x => x.Item2).ForEachExt(plate =>
                    BeamAutoParameterFiller.AutoCalculateFormulas(plate, connectingFrame, CalculateFormulasForEnds.Both,
                        false));

            } catch {
                // ignored
            }
        }

        /// <summary>
        /// Top counterpart of the outer ExtendBottom; the null test comes first in the condition,
        /// so the later checks never read a null join info.
        /// </summary>
        private void ExtendTop(WallJoinInfo connectionInfo, XYZ coreEndPoint) {
            try {
                if ((connectionInfo != null)
                    && IsJoiningTypeOfWallsAllowed(connectionInfo)
                    && connectionInfo._connectionType != WallConnectionType.NotJoined 
                    && ValidateForExtendingTop(Frame))
                {
                    // Profile of the joined wall (_wall1) in the needed layer; a null current
                    // layer means no matching layer, and nothing happens.
                    var wall0Profile  = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo._wall1,
                        CurrentWallProfile.NeededLayer, null);
                    var frameInLayer = wall0Profile.GetCurrentLayer();
                    if (frameInLayer != null)
                    {
                        var doc = connectionInfo._wall1.Document;
                        var individualFrames = TotalFrameUtils.GetTotalFramesFromElement(connectionInfo._wall1);
                        ExtendTop(connectionInfo, coreEndPoint, frameInLayer, doc, individualFrames);
                        // For an F join a second wall at the same end of _wall0 is looked up and
                        // its matching frame extended as well.
                        if (WallJoinTypeUtils.IsFJoin(connectionInfo._wall0JoinType))
                        {
                            var special = SpecialCase(doc, connectionInfo._wall0, connectionInfo._wall0End,
                                connectionInfo._wall1, CurrentWallProfile);
                            if (special != null)
                            {
                                individualFrames = TotalFrameUtils.GetTotalFramesFromElement(special);
                                ExtendTop(connectionInfo, coreEndPoint, frameInLayer, doc, individualFrames);
                            }
                        }
                    }

                }
            } catch {
                // ignored
            }
        }

        /// <summary>
        /// Only the overall _wallJoinType is tested here, and only an L join passes.
        /// </summary>
        private static bool IsJoiningTypeOfWallsAllowed(WallJoinInfo connectionInfo) {
            return WallJoinTypeUtils.IsLJoin(connectionInfo._wallJoinType);
        }

        /// <summary>
        /// Top counterpart of the inner ExtendBottom: same frame lookup and checks, with top plates
        /// and top plate heights.
        /// </summary>
        private void ExtendTop(WallJoinInfo connectionInfo, XYZ coreEndPoint, CompoundStructureLayerInfo intersectingLayer,
            Document doc, List<TotalFrame> frames) {
            var connectingFrame =
                frames?.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));
            // The two-frame check is applied here, as it is for bottom extension, on top of the
            // single-frame check.
            if (connectingFrame != null && ValidateForExtendingTop(connectingFrame) &&
                connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels == false &&
                ValidateForExtendingTop(Frame, connectingFrame)) {
                // Out strings for the lengthened end of the connecting frame's beams and of the
                // current frame's beams.
                var endForExtending = "";
                var beamsForExtending = GetBeamsForExtendingTop(connectingFrame, doc, out endForExtending, coreEndPoint);

                var endForExtendingCurrent = "";
                var beamsForExtendingCurrent = GetBeamsForExtendingTop(this.Frame, doc, out endForExtendingCurrent, coreEndPoint);

                // V joins also get both frames' top plate heights; L joins and all other join
                // types go to the L extender's two methods.
                if (WallJoinTypeUtils.IsVJoin(connectionInfo._wall0JoinType))
                {
                    new TopBottomVJoinExtender().ExtendV(connectionInfo, beamsForExtendingCurrent, endForExtendingCurrent,
                        endForExtending, beamsForExtending, Frame.GetTop_Plate_h(), connectingFrame.GetTop_Plate_h(), Frame, connectingFrame);
                }
                else if (WallJoinTypeUtils.IsLJoin(connectionInfo._wall0JoinType))
                {
                    new TopBottomLJoinExtender().ExtendL(doc, beamsForExtendingCurrent, endForExtendingCurrent,
                        endForExtending, beamsForExtending, this.Frame, connectingFrame);
                }
                else
                {
                    new TopBottomLJoinExtender().ExtendLFree(doc, beamsForExtendingCurrent, endForExtendingCurrent,
                        endForExtending, beamsForExtending, this.Frame, connectingFrame);
                }

                // Formulas are recalculated on the connecting frame's picked beams only.
                CalculateFormulasForConnectedFrame(beamsForExtending, connectingFrame);
            }
        }

        /// <summary>
        /// Two-frame top check: true only when neither frame is framed as panels, plate counts fit,
        /// every top segment is level, and the first segments of both frames start at heights equal
        /// within SPLIT_TOPBOTTOM_TRESHOLD.
        /// </summary>
        public static bool ValidateForExtendingTop(TotalFrame currentFrame, TotalFrame connectingFrame) {
            try {
                if (currentFrame != null && connectingFrame != null
                    && currentFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels == false
                    && connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels == false) {
                    // The current frame needs two or more top plates, or exactly one when
                    // SPLIT_WHEN_NON_MAIN_WALL_TB_1 is set; for example one plate with the flag
                    // off fails here, while the connecting frame always needs two or more.
                    if (PlateFrameExtensionUtils.GetTopPlateCount(currentFrame) >= 2 || (GLOBAL_SETTINGS.SPLIT_WHEN_NON_MAIN_WALL_TB_1 && PlateFrameExtensionUtils.GetTopPlateCount(currentFrame) == 1)) {
                        if (PlateFrameExtensionUtils.GetTopPlateCount(connectingFrame) >= 2) {
                            var currentTopPLateSegments = currentFrame.GetTopPlateSegments();
                            var connectingTopPlateSegments = connectingFrame.GetTopPlateSegments();

                            // A segment is level when its profile curve starts and ends at equal
                            // Z.
                            if (currentTopPLateSegments.All(x => DoubleUtilities.IsDoublesEqual(x.ProfileCurve.GetStartPoint().Z, x.ProfileCurve.GetEndPoint().Z))) {
                                // Only the first segment of each frame is compared for height,
                                // using the threshold as the tolerance.
                                if (connectingTopPlateSegments.All(x => DoubleUtilities.IsDoublesEqual(x.ProfileCurve.GetStartPoint().Z
                                    , x.ProfileCurve.GetEndPoint().Z))
                                    && DoubleUtilities.IsDoublesEqual(
                                    currentTopPLateSegments.First().ProfileCurve.GetStartPoint().Z,
                                    connectingTopPlateSegments.First().ProfileCurve.GetStartPoint().Z, (GLOBAL_SETTINGS.SPLIT_TOPBOTTOM_TRESHOLD))) {
                                    return true;
                                }
                            }
                        }
                    }
                }
            } catch {
                // ignored
            }

            // Also reached on any exception; for example an empty segment list passes All but
            // makes First throw, which is caught and gives false.
            return false;
        }


        /// <summary>
        /// Bottom twin of the two-frame top check, with bottom plate counts and bottom segments.
        /// </summary>
        public static bool ValidateForExtendingBottom(TotalFrame currentFrame, TotalFrame connectingFrame)
        {
            try {
                if (currentFrame != null && connectingFrame != null
                    && currentFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels == false
                    && connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels == false)
                {
                    var number = PlateFrameExtensionUtils.GetBottomPlateCount(currentFrame);
                    // Example: a current frame with one bottom plate passes only when
                    // SPLIT_WHEN_NON_MAIN_WALL_TB_1 is set, and the connecting frame must still
                    // have two or more.
                    if (number >= 2 || (GLOBAL_SETTINGS.SPLIT_WHEN_NON_MAIN_WALL_TB_1 && number == 1))
                    {
                        var number2 = PlateFrameExtensionUtils.GetBottomPlateCount(connectingFrame);
                        if (number2 >= 2) {
                            // Bottom segments are taken with the uncut plates too, matching the
                            // single-frame bottom check.
                            var currentBottomPLateSegments = currentFrame.GetBottomPlateSegments(true);
                            var connectingBottomPlateSegments = connectingFrame.GetBottomPlateSegments(true);

                            // Every bottom segment of both frames must be level, and the first
                            // segments' start heights must match within SPLIT_TOPBOTTOM_TRESHOLD.
                            if (currentBottomPLateSegments.All(x => DoubleUtilities.IsDoublesEqual(x.ProfileCurve.GetStartPoint().Z, x.ProfileCurve.GetEndPoint().Z))) {
                                if (connectingBottomPlateSegments.All(x => DoubleUtilities.IsDoublesEqual(x.ProfileCurve.GetStartPoint().Z
                                    , x.ProfileCurve.GetEndPoint().Z))
                                    && DoubleUtilities.IsDoublesEqual(
                                    currentBottomPLateSegments.First().ProfileCurve.GetStartPoint().Z,
                                    connectingBottomPlateSegments.First().ProfileCurve.GetStartPoint().Z, (GLOBAL_SETTINGS.SPLIT_TOPBOTTOM_TRESHOLD)))
                                    {
                                        return true;
                                    }
                            }
                        }
                    }
                }
            } catch {
                // ignored
            }

            // Returned for failed checks and for any caught exception, such as First on an empty
            // segment list.
            return false;
        }

        /// <summary>
        /// Looks for a further wall that meets wall at its end wallEndNr; returns the first wall
        /// passing all tests, or null when none does or an exception occurs.
        /// </summary>
        private Wall SpecialCase(Document doc, Wall wall, int wallEndNr, Wall dontTakeThis,
            HostObjectProfileInLayer wall0Profile) {
            try {
                var allowedOffset = WallConnectionUtilities.GetAllowedOffset(wall);
                // Candidates are elements whose bounding boxes lie near wall within the allowed
                // offset; non-wall elements and wall itself are skipped.
                var othersForWall0AtEnd = WallConnectionUtilities.GetNearWallsByBbox(doc, wall, allowedOffset);
                foreach (var member in othersForWall0AtEnd) {
                    if (member is Wall w1 && w1.Id != wall.Id) {
                        var correctConnection = WallCoreConnectionUtilities.IsConnectionValidAgainstRules(wall, w1, 0);
                        if (correctConnection) {
                            // The candidate must be joined at the same end of wall, not at 0 or
                            // 180 degrees, not an L-type join for this profile, and not
                            // dontTakeThis, the wall already handled.
                            if (WallConnectionUtilities.ConnectingByEndsCallOnlyPrechecked(wall, w1, out int _wall0End,
                                    out int _wall1End, out var _wallJoinType, out var _joinedWalls0, out var _joinedWalls1, false) &&
                                _wallJoinType == WallConnectionType.Joined && _wall0End == wallEndNr &&
                                !WallJoinInfo.IsZeroOr180DegreeConnection(wall, w1, _wall0End, _wall1End)
                                && !WallCoreConnectionUtilities.IsLTypeJoin(doc, wall, w1, _wall0End, wall0Profile)
                                && w1.Id != dontTakeThis.Id) {
                                return w1;
                            }
                        }
                    }
                }
            } catch {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Picks, for each top plate row of frame, the beam whose end is closest to a plane through
        /// coreEndPoint, and reports which end of those beams to lengthen.
        /// </summary>
        public static List<Tuple<int, List<FamilyInstance>>> GetBeamsForExtendingTop(TotalFrame frame,
            Document doc, out string lengthenEnd, XYZ coreEndPoint) {
            try {
                var beamsInFrame = frame.GetTopProfileBeamsInRows(doc);
                // The plane passes through the core end point and is built from the frame's
                // LeftToRight direction.
                var startPlane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, coreEndPoint);
                return GetBeamsForExtending(out lengthenEnd, startPlane, beamsInFrame);
            } catch {
                // ignored
            }

            // On any exception the caller gets an empty list and an empty end string, so no beams
            // are extended.
            lengthenEnd = string.Empty;
            return new List<Tuple<int, List<FamilyInstance>>>();
        }

        /// <summary>
        /// Bottom twin of GetBeamsForExtendingTop, reading the frame's bottom beam rows.
        /// </summary>
        public static List<Tuple<int, List<FamilyInstance>>> GetBeamsForExtendingBottom(TotalFrame connectingFrame,
            Document doc, out string lengthenEnd, XYZ coreEndPoint) {
            try {
                var beamsInFrame = connectingFrame.GetBotomProfileBeamsInRows(doc);
                var startPlane = PlaneUtils.NewPlane(connectingFrame.CommonWallFrameInfo.FrameV.LeftToRight, coreEndPoint);

                return GetBeamsForExtending(out lengthenEnd, startPlane, beamsInFrame);
            } catch {
                // ignored
            }

            // An exception leaves the out string empty and returns no rows.
            lengthenEnd = string.Empty;
            return new List<Tuple<int, List<FamilyInstance>>>();
        }

        /// <summary>
        /// Shared picker for top and bottom. The result's row numbers are positions in the merged
        /// list, not the original keys, and the out string starts as BEAM_LENGTHEN_START.
        /// </summary>
        private static List<Tuple<int, List<FamilyInstance>>> GetBeamsForExtending(out string lenthenEnd, Plane startPlane, List<Tuple<int, List<List<FamilyInstance>>>> beamsForCope)
        {
            var beamsInRowAsList = new List<Tuple<int, List<List<FamilyInstance>>>>();
            // Rows sharing the same key are merged into one entry holding all their beam lists;
            // for example keys 0, 0 and 1 give two rows, numbered 0 and 1 in the result.
            foreach (var y1 in from x in beamsForCope
                     group x by x.Item1
                into y select y) {
                beamsInRowAsList.Add(new Tuple<int, List<List<FamilyInstance>>>(y1.Key,
                    y1.SelectMany(x => x.Item2).ToList()));
            }
            beamsForCope = beamsInRowAsList;
            lenthenEnd = GLOBAL_PARAMETERS.BEAM_LENGTHEN_START;
            FamilyInstance referenceBeam = null;
            // Tested over all beams of all rows at once; the returned number decides which end
            // string is reported.
            var closestRow =
                startPlane.GetEndPointClosestToPlane(beamsForCope.SelectMany(x => x.Item2.SelectMany(y => y)).ToList(),
                    out referenceBeam);
            var results = new List<Tuple<int, List<FamilyInstance>>>();
            // Each beam list in a row contributes at most one beam, the one
            // GetEndPointClosestToPlane returns; a list that yields none adds nothing, but the row
            // is still added, possibly empty.
            for (int i = 0; i < beamsForCope.Count; i++) {
                var newItem = new Tuple<int, List<FamilyInstance>>(i, new List<FamilyInstance>());
                foreach (var item in beamsForCope[i].Item2) {
                    FamilyInstance closestBeamEnd = null;
                    startPlane.GetEndPointClosestToPlane(item, out closestBeamEnd);
                    if (closestBeamEnd != null) {
                        newItem.Item2.Add(closestBeamEnd);
                    }
                }

                results.Add(newItem);
            }

            // The end string switches to BEAM_LENGTHEN_END only when the plane test returned 1;
            // every other value, including -1, keeps the start end.
            if (closestRow != -1 && closestRow == 1) {
                lenthenEnd = GLOBAL_PARAMETERS.BEAM_LENGTHEN_END;
            }

            return results;
        }

        /// <summary>
        /// Single-frame top check: at least one top plate, with every top segment level; unlike the
        /// bottom check, one plate is enough.
        /// </summary>
        public static bool ValidateForExtendingTop(TotalFrame connectingFrame)
        {
            try
            {
                if (connectingFrame != null && PlateFrameExtensionUtils.GetTopPlateCount(connectingFrame) >= 1)
                {
                    var connectingTopPlateSegments = connectingFrame.GetTopPlateSegments();

                    if (connectingTopPlateSegments.All(x => DoubleUtilities.IsDoublesEqual(x.ProfileCurve.GetStartPoint().Z
                        , x.ProfileCurve.GetEndPoint().Z)))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Returned for a null frame, too few plates, a sloped segment, or any exception.
            return false;
        }

        /// <summary>
        /// Single-frame bottom check: at least two bottom plates, with every bottom segment level.
        /// </summary>
        public static bool ValidateForExtendingBottom(TotalFrame connectingFrame)
        {
            try
            {
                if (connectingFrame != null && PlateFrameExtensionUtils.GetBottomPlateCount(connectingFrame) >= 2)
                {
                    // true takes the uncut plates too, as the two-frame bottom check does.
                    var connectingBottomPlateSegments = connectingFrame.GetBottomPlateSegments(true);

                    if (connectingBottomPlateSegments.All(x => DoubleUtilities.IsDoublesEqual(x.ProfileCurve.GetStartPoint().Z
                        , x.ProfileCurve.GetEndPoint().Z)))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                // ignored
            }

            // Returned for a null frame, fewer than two plates, a sloped segment, or any caught
            // exception.
            return false;
        }
    }
}
