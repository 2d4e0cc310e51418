using System;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    /// <summary>
    /// Builds imperial metal type names in the steel stud industry's form: web depth in hundredths
    /// of an inch, the style letter ("T" for a track, i.e. a plate, "S" for a stud), flange width
    /// in hundredths of an inch, a dash, then the thickness in mils, e.g. a 3-5/8" stud with a
    /// 1-5/8" flange, 0.054" thick, is "362S162-54". The depths and widths are truncated to whole
    /// hundredths (3.625" gives 362); the thickness is rounded to whole mils.
    /// </summary>
    public class MetalImperialTypeNameGenerator : ITypeNameGenerator
    {
        private const double Tolerance = 1e-6;

        public string Generate(FamilySymbol source, double currentLayerWidth, out double finalTypeD)
        {
            bool isPlate = IsPlate(source);

            // A track's designation is its inside web depth, the depth of the studs it holds, so
            // plates take the layer width unchanged (the metric names add to it instead).
            finalTypeD = currentLayerWidth;
            string d = ToHundredthsOfInch(currentLayerWidth);
            string style = isPlate ? "T" : "S";
            string bf = ToHundredthsOfInch(FramingBeamUtils.GetBf(source));
            string tf = ToMils(FramingBeamUtils.GetTF(source));

            return d + style + bf + "-" + tf;
        }

        /// <summary>
        /// The style letter of the source type: the first letter of its name (a metric name starts
        /// with it, "U104..." / "C100...", an imperial one has it after the depth, "362T125-54").
        /// "U" (channel, the metric plate) and "T" (track) are plates.
        /// </summary>
        private static bool IsPlate(FamilySymbol source)
        {
            char code = (source?.Name ?? string.Empty).FirstOrDefault(char.IsLetter);
            code = char.ToUpperInvariant(code);
            return code == 'U' || code == 'T';
        }

        private static string ToHundredthsOfInch(double internalValue)
        {
            double inches = UnitUtils.ConvertFromInternalUnits(internalValue, DisplayUnitType.DUT_DECIMAL_INCHES);
            return ((int)System.Math.Floor(inches * 100 + Tolerance)).ToString();
        }

        private static string ToMils(double internalValue)
        {
            double inches = UnitUtils.ConvertFromInternalUnits(internalValue, DisplayUnitType.DUT_DECIMAL_INCHES);
            return ((int)System.Math.Round(inches * 1000, MidpointRounding.AwayFromZero)).ToString();
        }
    }
}
