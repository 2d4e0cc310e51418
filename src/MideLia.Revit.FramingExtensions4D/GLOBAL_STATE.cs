using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace MideLia.Revit.FramingExtensions4D
{
    /// <summary>
    /// The state of the running framing tool: which kind of host it frames (wall, floor, roof) and
    /// with which material (wood or steel). A ribbon command sets it before it starts its job.
    /// </summary>
    public static class GLOBAL_STATE
    {
        /// <summary>
        /// The kind of host the current command frames.
        /// </summary>
        public static FrameHostType FRAME_HOST_TYPE = FrameHostType.WallFrame;

        /// <summary>
        /// The material of the current tool.
        /// </summary>
        public static WallPlusType TOOL_TYPE = WallPlusType.Wood;

        /// <summary>
        /// Parameter values kept while one framing transaction writes them; cleared after commit.
        /// </summary>
        public static Dictionary<string, object> PersistedParameterValues { get; } = new Dictionary<string, object>();

        public static bool IsWall()
        {
            return FRAME_HOST_TYPE == FrameHostType.WallFrame;
        }

        public static bool IsFloor()
        {
            return FRAME_HOST_TYPE == FrameHostType.FloorFrame;
        }

        /// <summary>
        /// Roof, rafter and truss frames all frame a roof host.
        /// </summary>
        public static bool IsRoof()
        {
            return FRAME_HOST_TYPE == FrameHostType.RoofFrame
                   || FRAME_HOST_TYPE == FrameHostType.RafterFrame
                   || FRAME_HOST_TYPE == FrameHostType.TrussFrame;
        }

        public static bool IsFloorRoof()
        {
            return IsFloor() || IsRoof();
        }

        public static bool IsSteelTool()
        {
            return TOOL_TYPE == WallPlusType.Steel;
        }

        /// <summary>
        /// Every tool that is not the steel tool frames with wood members.
        /// </summary>
        public static bool IsWoodTool()
        {
            return !IsSteelTool();
        }

        public static bool IsWoodWall()
        {
            return IsWoodTool() && IsWall();
        }

        public static StructuralMaterialType GetCurrentStructuralMaterialType()
        {
            return IsSteelTool() ? StructuralMaterialType.Steel : StructuralMaterialType.Wood;
        }

        /// <summary>
        /// Name of the kind of host framed: "Wall", "Floor" or "Roof".
        /// </summary>
        public static string GetFrameHostString()
        {
            if (IsFloor())
            {
                return "Floor";
            }
            if (IsRoof())
            {
                return "Roof";
            }
            return "Wall";
        }

        /// <summary>
        /// Material and host of the tool, e.g. "Wood Wall" or "Steel Floor".
        /// </summary>
        public static string GetToolFrameHostString()
        {
            return (IsSteelTool() ? "Steel" : "Wood") + " " + GetFrameHostString();
        }

        /// <summary>
        /// The categories (as integers) of hosts the current tool frames; parts are hosts too when
        /// asked for.
        /// </summary>
        public static List<int> GetBuiltinCategoriesOfToolInt(bool includeParts)
        {
            var result = new List<int>();
            if (IsFloor())
            {
                result.Add((int)BuiltInCategory.OST_Floors);
                result.Add((int)BuiltInCategory.OST_Ceilings);
            }
            else if (IsRoof())
            {
                result.Add((int)BuiltInCategory.OST_Roofs);
            }
            else
            {
                result.Add((int)BuiltInCategory.OST_Walls);
            }
            if (includeParts)
            {
                result.Add((int)BuiltInCategory.OST_Parts);
            }
            return result;
        }

        /// <summary>
        /// Text the framing family names of a layer configuration must contain: the layers that are
        /// not main frames (log, nailer, siding, batten, secondary frame) take members of their own
        /// families; a main frame takes the tool's material families unless all families are asked
        /// for. Empty when no filter applies.
        /// </summary>
        public static string GetFamilyFilter(Document doc, ConfigurationType ct, bool allFamilies = false, bool useMaterialFilter = true)
        {
            if (allFamilies || doc == null)
            {
                return string.Empty;
            }
            switch (ct)
            {
                case ConfigurationType.WoodLog:
                    return "Log";
                case ConfigurationType.WoodNailer:
                    return "Nailer";
                case ConfigurationType.Siding:
                case ConfigurationType.VerticalSiding:
                    return "Siding";
                case ConfigurationType.Batting:
                    return "Batten";
                case ConfigurationType.Steel:
                    return useMaterialFilter ? "Steel" : string.Empty;
                default:
                    return useMaterialFilter && IsSteelTool() ? "Steel" : string.Empty;
            }
        }

        /// <summary>
        /// True when only families matching GetFamilyFilter may be offered: the special layers
        /// (log, nailer, siding, batten) must use their own families.
        /// </summary>
        public static bool GetFamilyStrictByFiltervalue(ConfigurationType ct, bool strictForMainFrames = false)
        {
            switch (ct)
            {
                case ConfigurationType.WoodLog:
                case ConfigurationType.WoodNailer:
                case ConfigurationType.Siding:
                case ConfigurationType.VerticalSiding:
                case ConfigurationType.Batting:
                    return true;
                default:
                    return strictForMainFrames;
            }
        }

        public static void ResetParameterPersistor()
        {
            PersistedParameterValues.Clear();
        }
    }
}
