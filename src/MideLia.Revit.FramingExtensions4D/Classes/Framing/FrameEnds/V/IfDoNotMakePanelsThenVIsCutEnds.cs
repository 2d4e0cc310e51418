using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V
{
    /// <summary>
    /// A frame that is not made in panels runs its plates on through V (angled) joins, so the
    /// ends at V joins are cut by the connection angle: the V connection settings of the
    /// configuration, and of the frame's V join ends, get CutEndByConnectionAngle set.
    /// </summary>
    public class IfDoNotMakePanelsThenVIsCutEnds
    {
        /// <summary>
        /// Sets the cut on the default V connections of a configuration framed without panels.
        /// </summary>
        public void Process(DefaultFrameInfo defaultFrameInfo)
        {
            if (defaultFrameInfo?.DefaultCommonFramingSettings == null || defaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
            {
                return;
            }
            foreach (var config in defaultFrameInfo.DefaultWallFrame.VConnectionConfigs.Where(x => x?.ConnectionConfig != null))
            {
                config.ConnectionConfig.FrameJoinSpitInfo.CutEndByConnectionAngle = true;
            }
        }

        /// <summary>
        /// Sets the cut on the V join ends of a frame framed without panels.
        /// </summary>
        public void Process(TotalFrame frame)
        {
            var defaultFrameInfo = frame?.GetDefaultFrameInfo();
            if (defaultFrameInfo?.DefaultCommonFramingSettings == null || defaultFrameInfo.DefaultCommonFramingSettings.FramePanels
                || frame.SideSegments == null)
            {
                return;
            }
            foreach (var end in frame.SideSegments.Where(x => x?.ConnectionConfig != null && x.JoinType.IsVJoin()))
            {
                end.ConnectionConfig.FrameJoinSpitInfo.CutEndByConnectionAngle = true;
            }
        }
    }
}
