/*
 * Builds a metric type name for a metal framing symbol from four parts. The first is its first
 * name letter. The second is the layer depth, with extra clearance added for plates. The third is
 * the flange width and the fourth is the tenths of the thickness. Generate also returns the depth
 * before rounding, converted back to internal units, so the caller can size the type.
 */
using System;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using System.Linq;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    public class MetalMetricTypeNameGenerator : ITypeNameGenerator
    {
        public string Generate(FamilySymbol source, double currentLayerWidth, out double finalTypeD)
        {
            string plateOrStudCode = GetPlateOrStudCode(source);

            string dNumeric = GetD(currentLayerWidth, IsPlate(plateOrStudCode), out finalTypeD);

            string bf = GetBf(source);

            string tf = GetTf(source);

            // For example, "U" with depth "155", flange "42" and thickness "12" gives "U15542-12".
            string name = plateOrStudCode + dNumeric + bf + "-" + tf;
            return name;
        }

        private bool IsPlate(string plateOrStudCode)
        {
            // The comparison ignores case. An empty symbol name yields the null character, so it
            // is treated as a stud.
            return plateOrStudCode.ToUpper() == "U";
        }
        private string GetTf(FamilySymbol source)
        {            
            double tfValue = FramingBeamUtils.GetTF(source);
            double tfValueInMeters = UnitUtils.ConvertFromInternalUnits(tfValue, DisplayUnitType.DUT_MILLIMETERS);
            // The thickness in millimetres is multiplied by ten and then rounded, so 1.2 mm
            // becomes "12".
            return ((int)Math.Round(tfValueInMeters * 10, MidpointRounding.AwayFromZero)).ToString();
        }
        private string GetBf(FamilySymbol source)
        {
            double bfValue = FramingBeamUtils.GetBf(source);
            double bfValueInMeters = UnitUtils.ConvertFromInternalUnits(bfValue, DisplayUnitType.DUT_MILLIMETERS);
            // The flange width is rounded to whole millimetres, so 41.6 mm becomes "42".
            return ((int)Math.Round(bfValueInMeters, MidpointRounding.AwayFromZero)).ToString();
        }

        private string GetPlateOrStudCode(FamilySymbol source)
        {
            return source.Name.FirstOrDefault().ToString();
        }

        private string GetD(double currentLayerWidth,bool isPlate, out double finalTypeD)
        {
            var boundary100 = 100;
            var boundary300 = 300;
            double currentLayerWidthInMilimeters = UnitUtils.ConvertFromInternalUnits(currentLayerWidth, DisplayUnitType.DUT_MILLIMETERS);
            double finalD = currentLayerWidthInMilimeters;
            // A plate gets 4 mm added at or below 100 mm, 5 mm added at or below 300 mm, and 6 mm
            // added above that. For example, 150 mm becomes 155 mm. Studs keep the layer width
            // unchanged.
            if (isPlate)
            {
                if(currentLayerWidthInMilimeters.IsLessOrEqual(boundary100))
                {
                    finalD += 4;
                }
                else if (currentLayerWidthInMilimeters.IsLessOrEqual(boundary300))
                {
                    finalD += 5;
                }
                else
                {
                    finalD += 6;
                }
            }
            var result = (int)Math.Round(finalD, MidpointRounding.AwayFromZero);
            // The unrounded depth is the one returned to the caller, so the type dimension can
            // differ from the whole number in the name by up to half a millimetre.
            finalTypeD = UnitUtils.ConvertToInternalUnits(finalD, DisplayUnitType.DUT_MILLIMETERS);
            return result.ToString();
        }
    }
}
