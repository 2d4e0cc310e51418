using MideLia.Geometry.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.Profile.FrameProfileWithOffset
{
    /// <summary>
    /// The outline of one frame in its host: the host's profile in the frame's layer with the
    /// frame's offsets applied, split into bottom, right, top and left curves along the frame
    /// vectors (what the frame's members are placed in).
    /// </summary>
    public class SingleFrameProfileWithOffsetsCalculator
    {
        private readonly TotalFrame _totalFrame;
        private readonly FramingHost _framingHost;

        public SingleFrameProfileWithOffsetsCalculator(TotalFrame totalFrame, FramingHost framingHost)
        {
            _totalFrame = totalFrame;
            _framingHost = framingHost;
        }

        /// <summary>
        /// A copy of the frame manager's profile of the host with offsets, so callers may change
        /// it. An empty profile (no curves on any side) when the frame or host is missing or the
        /// profile can't be read.
        /// </summary>
        public ProfileCurveModel GetProfileWithOffsets()
        {
            if (_totalFrame == null || _framingHost == null)
            {
                return new ProfileCurveModel();
            }

            try
            {
                var profile = WallFramingManager.GetFrameManager(_framingHost, _totalFrame).FrameHostProfileCurveModel;
                return profile == null ? new ProfileCurveModel() : new ProfileCurveModel(profile);
            }
            catch
            {
                return new ProfileCurveModel();
            }
        }
    }
}
