using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D
{
    /// <summary>
    /// Switches and shared objects of the framing tools: what the configuration windows show, what
    /// a frame command does besides framing, the document being worked on and the framing types
    /// found in it.
    /// </summary>
    public static class GLOBAL_SETTINGS
    {
        // Configuration windows.
        public static bool OPEN_ALL_TREE = false;
        public static bool ROTATE180_READONLY_WOOD = true;
        public static bool ROTATE90_TOP_BOTTOM_PLATE_VISIBLE = false;
        public static bool USE_WEAK_EVENTS = true;
        public static bool CONF = true;

        // Framing behaviour.
        public static bool LENGTHEN_ANALYTICAL_LINES = false;
        public static bool CUT_NOGGINGS_WITH_OPENIGN = true;
        public static bool ALLOW_CENTER_FOR_FREE_BOTH = false;
        public static bool TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE = false;
        public static bool ROTATE180_BY_WALL_DRAW_DIRECTION = false;
        public static bool SPLIT_WHEN_NON_MAIN_WALL_TB_1 = false;
        public static bool FRAME_END_SPLITS_ENABLED = true;
        public static bool CONNECT_HEADERS_TO_INTERNAL_KING = true;
        public static bool SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE = true;

        /// <summary>
        /// Plates whose heights differ by less than this (feet) are split together.
        /// </summary>
        public static double SPLIT_TOPBOTTOM_TRESHOLD = 0.01;

        /// <summary>
        /// Overlap (feet) allowed between a nogging and a top or bottom plate.
        /// </summary>
        public static double NOGGING_BOTTOM_TOP_OVERLAP_DELTA = 0.01;

        /// <summary>
        /// An opening wider than this many times its height is framed with cripples only.
        /// </summary>
        public static double ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio = 5.0;

        // What a frame command does besides framing.
        public static bool UseShortUpdateWerePossible = true;
        public static bool AddDetailsWithFrameCommand = true;
        public static bool ExcludePartWithFrameWallCommand = false;
        public static bool SplitTopBottomPlatesWithFrameCommand = true;
        public static bool SplitPartsWithFrameCommand = true;

        /// <summary>
        /// Stud type of opening headers when a header's own type is not known.
        /// </summary>
        public static StudType StandartHeaderStudType = StudType.HeaderStud;

        /// <summary>
        /// The document the running command works on.
        /// </summary>
        public static Document DocumentStatic;

        /// <summary>
        /// Framing types of the document (filled on the first framing of a command).
        /// </summary>
        public static BeamTypesCahce GlobalBeamsCache;

        /// <summary>
        /// Detail (face based) types of the document.
        /// </summary>
        public static BeamTypesCahce GlobalDetailsStatic;

        /// <summary>
        /// Answers given beforehand to the questions framing asks (e.g. what to do with a host that
        /// is already framed).
        /// </summary>
        public static FramingQuestionResolutions ResolveFramingQuestions = new FramingQuestionResolutions();

        /// <summary>
        /// Chooses the main assembly of a group of identical assemblies: the oldest one (lowest id).
        /// </summary>
        public static Func<List<AssemblyInstance>, AssemblyInstance> FramingMainAssemblyCallback =
            assemblies => assemblies?.Where(x => x != null).OrderBy(x => x.Id.IntegerValue).FirstOrDefault();

        /// <summary>
        /// Headers are connected to the internal king stud when the switch is on and the stud is a
        /// header kind; no tools settings means the frame has none to connect.
        /// </summary>
        public static bool IsConnectHeadersToInternalKing(ToolsSettings toolsSettings, StudType headerStudType)
        {
            if (toolsSettings == null || !CONNECT_HEADERS_TO_INTERNAL_KING)
            {
                return false;
            }
            return headerStudType == StudType.HeaderStud || headerStudType == StudType.TopSupportHeaderStud;
        }

        /// <summary>
        /// Frame end splits are configured for the main frame layers (wood and steel) of a
        /// document.
        /// </summary>
        public static bool IsFrameEndSplitsEnabled(ConfigurationType ct, Document doc)
        {
            return FRAME_END_SPLITS_ENABLED && doc != null && (ct == ConfigurationType.Wood || ct == ConfigurationType.Steel);
        }

        /// <summary>
        /// The rotate-by-180 choice matters for steel profiles, whose section is not symmetric.
        /// </summary>
        public static bool IsRotate180Visible()
        {
            return GLOBAL_STATE.IsSteelTool() || OPEN_ALL_TREE;
        }

        /// <summary>
        /// Type preview pictures exist for the main frame layers; for other layers the given
        /// default holds.
        /// </summary>
        public static bool IsTypePreviewVsible(ConfigurationType ct, bool defaultValue)
        {
            if (OPEN_ALL_TREE)
            {
                return true;
            }
            return ct == ConfigurationType.Wood || ct == ConfigurationType.Steel || defaultValue;
        }
    }
}
