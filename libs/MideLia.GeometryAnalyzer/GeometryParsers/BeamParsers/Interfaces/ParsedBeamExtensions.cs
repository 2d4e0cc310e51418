using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.GeometryAnalyzer.GeometryParsers.Cuts;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>Values derived from a parsed member: corners, direction, width, markings and its CNC part number and name.</summary>
    public static class ParsedBeamExtensions
    {
        /// <summary>The member's box corners, with the bottom-left-back corner also measured from the frame's planes.</summary>
        public static BoxCornerPoints CornerPoints(this IParsedBeam beam)
        {
            return new BoxCornerPoints(beam.BP, beam.FrameBP);
        }

        /// <summary>Unit vector from the member's start to its end.</summary>
        public static XYZ LoctionLineDirection(this IParsedBeam beam)
        {
            return beam.LC_by_Solids.GetVectorOfCurve();
        }

        /// <summary>The member's width (b of the cross-section b × h).</summary>
        public static double b(this IParsedBeam beam)
        {
            return beam.W_by_Solids;
        }

        /// <summary>The member's height (h of the cross-section b × h).</summary>
        public static double h(this IParsedBeam beam)
        {
            return beam.H_by_Solids;
        }

        /// <summary>The markings laid on the member (never null).</summary>
        public static List<MarkingInfo> BeamMarkings(this IParsedBeam beam)
        {
            return beam.Markings ?? new List<MarkingInfo>();
        }

        /// <summary>The member's part number: its Mark when set, otherwise its element id.</summary>
        public static string BeamCNCPartNumberOrId(this IParsedElement element)
        {
            var mark = element.E?.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString();
            if (!string.IsNullOrWhiteSpace(mark))
                return mark.Trim();
            return element.E?.Id.IntegerValue.ToString() ?? string.Empty;
        }

        /// <summary>The part number as a whole number: the Mark when it is one, otherwise the element id.</summary>
        public static int BeamCNCPartNumberOrIdInteger(this IParsedElement element)
        {
            int number;
            if (int.TryParse(BeamCNCPartNumberOrId(element), out number))
                return number;
            return element.E?.Id.IntegerValue ?? 0;
        }

        /// <summary>The member's name: its type name when it has one, otherwise its element id.</summary>
        public static string BeamCNCPartNameOrId(this IParsedElement element)
        {
            var e = element.E;
            if (e == null)
                return string.Empty;
            var type = e.Document.GetElement(e.GetTypeId());
            if (type != null && !string.IsNullOrWhiteSpace(type.Name))
                return type.Name;
            return e.Id.IntegerValue.ToString();
        }
    }
}
