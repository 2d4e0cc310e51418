/*
 * Builds the T-joins of a wall frame, then collects the boxes that describe them. CreateTJoins
 * hands the manager's document, frame, host, host profile and the updater's pending T-join splits
 * to TJoinManager.FrameTTypeJoins. It stops early if the user cancelled a shown progress bar.
 * Otherwise it asks OrientedXyzBoxUtils for the T-join boxes of the direct host wall.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.Calculate.Intersections;
using Ac.ProgressBar;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T {
    public class TJoinCreator {
        private readonly WallFramingManager _frameManager;

        public TJoinCreator(WallFramingManager frameManager) {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Returns true only when a shown progress bar was cancelled by the user, so the caller can
        /// stop. A non-wall parent host and a normal run both return false.
        /// </summary>
        internal bool CreateTJoins(List<OrientedXYZBox> openingBoxes, FramingUpdater reUpdater,
            ref List<OrientedXYZBox> tJoinBoxes) {
            if (_frameManager.FrameHost.ParentHost is not Wall) {
                return false;
            }

            TJoinManager.FrameTTypeJoins(_frameManager.FrameHost.Document, _frameManager.Frame,
                _frameManager.FrameHost,
                openingBoxes, _frameManager.FrameHostProfile,
                reUpdater._neededTJoinSplits, _frameManager);
            if (Progress.IsShown && Progress.WasTerminatedByUser) {
                return true;
            }

            // Any exception from the box lookup is swallowed, which leaves tJoinBoxes as the
            // caller passed it. A DirectFrameHost that is not a Wall reaches GetTJoinBoxes as
            // null.
            try {
                tJoinBoxes = OrientedXyzBoxUtils.GetTJoinBoxes(
                    _frameManager.FrameHost.Document, _frameManager.FrameHost.DirectFrameHost as Wall,
                    _frameManager.Frame.TJoinsManger,
                    _frameManager.Frame,
                    _frameManager.CurrentLayerWidth
                );
            }
            catch {
                // ignored
            }

            return false;
        }
    }
}
