using Ac.ProgressBar;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Cuts a frame's members where they meet, after the frame's tool settings: with coping or
    /// cutting on, the members between the top and bottom plates are coped against each other;
    /// with cutting on, the plates are trimmed against the vertical members; the members around
    /// the openings are coped (and cut when asked).
    /// </summary>
    public class FrameCutter
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;

        public FrameCutter(TotalFrame frame, FramingHost frameHost)
        {
            _frame = frame;
            _frameHost = frameHost;
        }

        private Document Doc => _frameHost.Document;

        /// <summary>
        /// Cuts the whole frame; true when the user stopped it meanwhile.
        /// </summary>
        public bool CutFrame()
        {
            UpdateCoping();
            if (Progress.IsShown && Progress.WasTerminatedByUser)
            {
                return true;
            }
            if (_frame.CommonWallFrameInfo.ToolsSettings.CutBeams)
            {
                new PlateCutter(_frame, Doc).Cut();
            }
            return Progress.IsShown && Progress.WasTerminatedByUser;
        }

        /// <summary>
        /// Copes the members again (after they were moved by an update).
        /// </summary>
        public void UpdateCoping()
        {
            var settings = _frame.CommonWallFrameInfo.ToolsSettings;
            if (settings.UseCopingOrCutting)
            {
                Doc.Regenerate();
                _frame.CopeBeamsBetweenTopAndBottom(Doc);
            }
            OpeningCutter.UpdateOpeningCoping(_frame, Doc, settings.CutBeams);
        }
    }
}
