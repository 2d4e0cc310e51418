using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Parameters of placed frame members (noggings and studs) that the updaters write: the layer
    /// width, the cut angles against the elements at the ends, the slope, the analytical model and
    /// the side flags; and the member's own list of parameters taken over from the element it
    /// joins.
    /// </summary>
    public static class FramingMemberParameterUtils
    {
        public const string CURRENT_LAYER_WIDTH = "#Current_Layer_Width";
        public const string SLOPE_START_CUTTING_ELEMENT_B_PLANE = "#Slope_Start_Cutting_Element_B_Plane";
        public const string SLOPE_END_CUTTING_ELEMENT_B_PLANE = "#Slope_End_Cutting_Element_B_Plane";
        public const string ANALYTICAL_MODEL = "Enable Analytical Model";

        /// <summary>
        /// Text parameter of a member listing (separated by ';' or ',') the parameters it takes
        /// from the element it joins.
        /// </summary>
        public const string PARAMETERS_TO_COPY = "#Parameters_To_Copy";

        /// <summary>The width of the layer the member is framed in.</summary>
        public static void SetCurentLayerWidth(this FamilyInstance beam, double width)
        {
            FramingParameterUtils.SetParameterValue(beam, CURRENT_LAYER_WIDTH, width);
        }

        /// <summary>The angle, in the member's B plane, of the cut against the element at its start.</summary>
        public static void SetStartSlopeCuttingElementInBPlane(this FamilyInstance beam, double angle)
        {
            FramingParameterUtils.SetParameterValue(beam, SLOPE_START_CUTTING_ELEMENT_B_PLANE, angle);
        }

        /// <summary>The angle, in the member's B plane, of the cut against the element at its end.</summary>
        public static void SetEndSlopeCuttingElementInBPlane(this FamilyInstance beam, double angle)
        {
            FramingParameterUtils.SetParameterValue(beam, SLOPE_END_CUTTING_ELEMENT_B_PLANE, angle);
        }

        /// <summary>Switches the member's analytical model on or off.</summary>
        public static void SetAnalyticalModelParameter(this FamilyInstance beam, bool enabled)
        {
            FramingParameterUtils.SetParameterValue(beam, ANALYTICAL_MODEL, enabled);
        }

        /// <summary>Clears the member's left and right side flags.</summary>
        public static void NullifyInsertLeftRightParameters(this FamilyInstance beam)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, false);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, false);
        }

        /// <summary>
        /// The member's slope: the slope of the frame plane with the ground for a sloped frame,
        /// 0 for an upright (wall) frame.
        /// </summary>
        public static void SetSlope(this FamilyInstance beam, FrameDatumPlane plane)
        {
            double slope = plane.GetBottomToTopSlopeWithGround();
            if (Math.Abs(slope - Math.PI / 2) < 1e-9)
            {
                slope = 0;
            }
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, slope);
        }

        /// <summary>
        /// The parameters the member takes from the element it joins, as (member parameter,
        /// joined element parameter) pairs of the same name; empty when it lists none.
        /// </summary>
        public static List<Tuple<string, string>> GetParametersToCopy(this FamilyInstance beam)
        {
            string names = beam?.LookupParameter(PARAMETERS_TO_COPY)?.AsString();
            if (string.IsNullOrWhiteSpace(names))
            {
                return new List<Tuple<string, string>>();
            }
            return names.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .Distinct()
                .Select(x => new Tuple<string, string>(x, x))
                .ToList();
        }
    }
}
