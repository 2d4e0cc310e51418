using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.Services.AssemblyDimensions
{
    /// <summary>
    /// The outer outline of a frame in its layer, openings ignored: the host's profile in the
    /// framed layer (bottom, side and top curves) as the frame manager of the host and frame
    /// computes it.
    /// </summary>
    public class FrameOuterProfileWithoutOpenings
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameOuterProfileWithoutOpenings(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        /// <summary>
        /// The outline as one closed chain of curves, each starting where the one before ends
        /// (bottom, right side, top, left side). Empty when the frame or host is missing or the
        /// profile can't be computed.
        /// </summary>
        public List<Curve> GetProfile()
        {
            if (_frameHost == null || _frame == null)
            {
                return new List<Curve>();
            }
            try
            {
                var frameManager = WallFramingManager.GetFrameManager(_frameHost, _frame);
                var profile = frameManager.FrameHostProfileCurveModel;
                return profile?.GetAllCurvesInContiniousManerLikeInCurveArray() ?? new List<Curve>();
            }
            catch
            {
                return new List<Curve>();
            }
        }
    }
}
