using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update
{
    /// <summary>
    /// Lines up the ends of a frame that is not the host's main frame with the ends of the main
    /// frame, where the end's configuration asks for it (RecalculateFrameEndOffsetByMainFrame).
    /// </summary>
    public class RecalculateFrameEndsExtensionByMainFrame
    {
        private readonly WallFramingManager _frameManager;

        public RecalculateFrameEndsExtensionByMainFrame(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        /// <summary>
        /// Moves each such end along the frame onto the place of the main frame's end on the same
        /// side. Nothing changes for the main frame itself or when the host has no main frame.
        /// </summary>
        public void RecalculateFrameExtensionByMainFrame(List<EndFrameSegment> sideSegments)
        {
            TotalFrame frame = _frameManager.Frame;
            if (sideSegments == null || frame.GetConfigurationType().IsMainFrame())
            {
                return;
            }
            TotalFrame mainFrame = _frameManager.FrameHost.GetTotalFramesFromElement()
                .FirstOrDefault(x => x != null && x.GetConfigurationType().IsMainFrame());
            if (mainFrame?.SideSegments == null)
            {
                return;
            }
            XYZ leftToRight = _frameManager.DatumPlane.LeftToRight.Normalize();
            foreach (var side in sideSegments.Where(x => x?.ConnectionConfig != null && x.ConnectionConfig.RecalculateFrameEndOffsetByMainFrame))
            {
                Curve curve = side.ProfileCurve?.GetCurve();
                Curve mainCurve = mainFrame.SideSegments.FirstOrDefault(x => x != null && x.Side == side.Side)?.ProfileCurve?.GetCurve();
                if (curve == null || mainCurve == null)
                {
                    continue;
                }
                double delta = (mainCurve.Evaluate(0.5, true) - curve.Evaluate(0.5, true)).DotProduct(leftToRight);
                side.ProfileCurve.SetCurve(curve.CreateTransformed(Transform.CreateTranslation(leftToRight * delta)));
            }
        }
    }
}
