using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The trimmer tab of the opening configuration.
    /// </summary>
    public partial class TrimmerVM
    {
        /// <summary>
        /// Group of the trimmer rows; the trimmer tabs of single and joined openings share it.
        /// </summary>
        public const string GroupNameConst = "Trimmer";

        /// <summary>
        /// Applies a trimmer configuration to a trimmer manager: the manager keeps the
        /// configuration (preassembled when the configuration or <paramref name="isPreassembled"/>
        /// says so), its count on each side becomes the beam count of that side's connection and
        /// its studs take the connection's first type for the frame's layer. With
        /// <paramref name="updateSegmentBeams"/> the studs' beam lists are brought to those counts
        /// (beams beyond them are deleted).
        /// </summary>
        public static void UpdateTrimmerManager(SingleTrimmerStudManager manager, CustomTrimmerType trimmerType,
            Document doc, TotalFrame frame, bool isPreassembled, bool updateSegmentBeams = true)
        {
            if (manager == null || trimmerType == null)
            {
                return;
            }

            manager.CustomTrimmerType = new CustomTrimmerType
            {
                CustomTypeLeft = trimmerType.CustomTypeLeft,
                CustomTypeRight = trimmerType.CustomTypeRight,
                IsSymetrical = trimmerType.IsSymetrical,
                IsPreassembled = trimmerType.IsPreassembled || isPreassembled
            };

            UpdateSide(manager, trimmerType.GetSide(true), FrameSide.Left, doc, frame, updateSegmentBeams);
            UpdateSide(manager, trimmerType.GetSide(false), FrameSide.Right, doc, frame, updateSegmentBeams);
        }

        /// <summary>
        /// Applies one trimmer connection to both sides of a trimmer manager (a layer in the gap of
        /// a joined opening).
        /// </summary>
        public static void UpdateTrimmerManager(SingleTrimmerStudManager manager, CustomTrimmerConnection connection,
            Document doc, TotalFrame frame, bool isPreassembled)
        {
            if (connection == null)
            {
                return;
            }
            UpdateTrimmerManager(manager, new CustomTrimmerType
            {
                CustomTypeLeft = connection,
                CustomTypeRight = connection,
                IsSymetrical = true,
                IsPreassembled = isPreassembled
            }, doc, frame, isPreassembled);
        }

        private static void UpdateSide(SingleTrimmerStudManager manager, CustomTrimmerConnection connection, FrameSide side,
            Document doc, TotalFrame frame, bool updateSegmentBeams)
        {
            int count = connection?.Definition?.GetTotalBeamCount() ?? 0;
            if (side == FrameSide.Left)
            {
                manager.CountLeft = count;
            }
            else
            {
                manager.CountRight = count;
            }

            FamilySymbol symbol = connection?.Definition?.GetFirstSymbol(doc, frame.GetCurrentLayerWidth());
            var segments = side == FrameSide.Left ? manager.GetLeftSegments() : manager.GetRightSegments();
            foreach (var segment in segments)
            {
                if (segment?.ProfileCurve == null)
                {
                    continue;
                }
                if (symbol != null)
                {
                    if (segment.ProfileCurve.FramingBeamsMngr == null)
                    {
                        segment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(symbol);
                    }
                    else
                    {
                        segment.ProfileCurve.FramingBeamsMngr.InitSymbol(symbol);
                    }
                }
                if (updateSegmentBeams)
                {
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(segment.ProfileCurve, count, doc);
                }
            }
        }
    }
}
