/*
 * Post-processes the T-joins of a wall frame held by the given WallFramingManager.
 * FixTJoinsAndExtendIfNeeded first refreshes T-joins through the FramingUpdater. Then, only when
 * the parent host is a Revit Wall, it splits the top and bottom members with TJoinPanelSplitter
 * and extends them to the side members with TopBottomExtender. Each step catches its own
 * exceptions, so a failure in one step does not stop the next.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T {
    public class TJoinFrameExtensions {
        private readonly WallFramingManager _frameManager;

        public TJoinFrameExtensions(WallFramingManager frameManager) {
            _frameManager = frameManager;
        }

        /// <summary>
        /// FixTJoins runs even for a non-wall parent host. The split always runs before the
        /// extension, and both read the same frame, wall connection info and host profile.
        /// </summary>
        public void FixTJoinsAndExtendIfNeeded(FramingUpdater reUpdater, List<OrientedXYZBox> openingAndWallEndBoxes) {
            FixTJoins(reUpdater, openingAndWallEndBoxes);

            try {
                if (_frameManager.FrameHost.ParentHost is not Autodesk.Revit.DB.Wall) {
                    return;
                }

                TryToSplitTopBottomMembers();

                ExtendTopBottomMembersToSideMembers();
            }
            catch {
                // ignored
            }
        }

        /// <summary>
        /// Does nothing when the frame has no T-join manager. The updater is called once, and only
        /// if at least one T-join has type T2YP0X1ZB, passing the vertical stud symbol's B and the
        /// opening and wall-end boxes.
        /// </summary>
        private void FixTJoins(FramingUpdater reUpdater, List<OrientedXYZBox> openingAndWallEndBoxes) {
            try {
                if (_frameManager.Frame.TJoinsManger == null) {
                    return;
                }

                if (_frameManager.Frame.TJoinsManger.TJoins.Any(x =>
                        x.JoinType == TJoinType.T2YP0X1ZB)) {
                    reUpdater.UpdateTJoins(_frameManager.Frame,
                        _frameManager.FramingSymbols.VerticalStudSymbol.B,
                        openingAndWallEndBoxes);
                }
            }
            catch {
                // ignored
            }
        }

        /// <summary>
        /// A new TJoinPanelSplitter is built on every call, and any exception from it is swallowed
        /// so the extension still runs.
        /// </summary>
        private void TryToSplitTopBottomMembers() {
            try {
                var frameSide = new TJoinPanelSplitter(_frameManager.Frame, _frameManager.WallConnectionInfo,
                    _frameManager.FrameHostProfile);
                frameSide.ExtendToAndSplit();
            }
            catch {
                // ignored
            }
        }

        /// <summary>
        /// A new TopBottomExtender is built on every call from the same frame, connection info and
        /// host profile as the splitter.
        /// </summary>
        private void ExtendTopBottomMembersToSideMembers() {
            try {
                var ext = new TopBottomExtender(_frameManager.Frame, _frameManager.WallConnectionInfo,
                    _frameManager.FrameHostProfile);
                ext.Extend();
            }
            catch {
                // ignored
            }
        }
    }
}
