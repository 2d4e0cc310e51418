/*
 * Holds a beam's start and end slope angles and their counterparts on the Z plane, and writes them
 * to the beam's parameters through FramingParameterUtils. None of the four values is
 * XML-serialized, so they live only while the object does.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class Angles
    {
        [System.Xml.Serialization.XmlIgnore]
        public double StartAngle;
        [System.Xml.Serialization.XmlIgnore]
        public double EndAngle;
        [System.Xml.Serialization.XmlIgnore]
        public double StartAngleOnZPlane;
        [System.Xml.Serialization.XmlIgnore]
        public double EndAngleOnZPlane;

        public Angles()
        {
        }

        public void SetStartAngle(Element beam, TotalFrame frame)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_START, StartAngle);
            // The brace slope start is always written, but the Z-plane start angle is written only
            // in a floor or roof context and only when the frame's tools settings enable formulas
            // for wood elements.
            if (GLOBAL_STATE.IsFloorRoof() && frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START_ON_Z_Plane, StartAngleOnZPlane);
            }
        }

        public void SetEndAngle(Element beam, TotalFrame frame)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_SLOPE_ANGLE_END, EndAngle);
            // Both end values are written unconditionally.
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END_ON_Z_PLANE, EndAngleOnZPlane);
        }
    }
}
