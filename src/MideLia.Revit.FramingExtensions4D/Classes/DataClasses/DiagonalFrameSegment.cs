/*
 * Holds a diagonal framing segment's bracing choices on top of the horizontal segment data it
 * inherits, and links them to a frame's bracing manager. The side to brace on is worked out lazily
 * from BracingToExternalSide the first time it is read while still NONE. GetBraceSettings falls
 * back to the frame manager's general bracing settings and stamps the resolved side onto them.
 * SetBraceSettings then hands the result back to the manager, as either corner or regular
 * settings.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class DiagonalFrameSegment : HorizontalFrameSegment
    {

        /// <summary>
        /// NONE means no side has been chosen yet; the getter below replaces it on the first read.
        /// </summary>
        private BraceAddPossiton _bracingPossition;
        public BraceAddPossiton BracingPossition
        {
            get
            {
                // Once resolved, the side is stored, so later changes to BracingToExternalSide
                // have no effect until the field is set back to NONE. With the default true, a
                // segment with no side set braces to the external side.
                if(_bracingPossition ==BraceAddPossiton.NONE)
                {
                    if (BracingToExternalSide)
                    {
                        _bracingPossition = BraceAddPossiton.ToExternalSide;
                    }
                    else
                    {
                        _bracingPossition = BraceAddPossiton.ToInternalSide;
                    }
                }
                return _bracingPossition;
            }
            set
            {
                _bracingPossition = value;
            }
        }
        public bool BraceDrawDirectionIsFromTopToBottom { get; set; } = false;
        public bool BracingToExternalSide { get; set; } = true;
        public BracingPickedPointInfo StartInfo { get; set; }
        public BracingPickedPointInfo EndInfo { get; set; }
        public bool BuildInPlace { get; set; }
        public BracingInfo BracingSettings { get; set; }

        public DiagonalFrameSegment() { }

        public DiagonalFrameSegment(
            Curve curve,
            int number,
            FrameSide side,
            FamilySymbol framingSymbol,
            BraceAddPossiton bracingPossition,
            bool buildInPlace,
            BracingInfo braceSettings) : base(curve, number, side, framingSymbol)
        {
            _bracingPossition = bracingPossition;
            BuildInPlace = buildInPlace;
            BracingSettings = braceSettings;
        }

        public BracingInfo GetBraceSettings(TotalFrame frame)
        {
            // Only the first call made while the settings are null pulls them from the frame.
            // Later calls return the cached settings whichever frame is passed.
            if (BracingSettings == null)
            {
                BracingSettings = frame.BracingManager.BracingSettings;
                BracingSettings.AddToSide = BracingPossition;
            }

            return BracingSettings;
        }
        public void SetBraceSettings(TotalFrame frame)
        {
            var bracingSettings = GetBraceSettings(frame);
            // Corner braces go to a separate manager slot, so they never overwrite the frame's
            // regular bracing settings.
            if (bracingSettings.IsCornerBrace)
            {
                frame.BracingManager.CornerBracingSettings = bracingSettings;
            }
            else
            {
                frame.BracingManager.BracingSettings = bracingSettings;
            }
        }
    }
}
