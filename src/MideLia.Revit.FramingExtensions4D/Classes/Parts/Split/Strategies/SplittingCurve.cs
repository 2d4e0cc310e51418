/*
 * Describes one curve used to split a part, with an optional original curve, a tag, flags for
 * outer-profile intersection and inner use, and the element that produced it. Instances carry data
 * only; the constructors differ in which fields they fill, and both copy paths share the same
 * Curve and Element references.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    public class SplittingCurve
    {
        public Autodesk.Revit.DB.Curve SplitCurve { get; set; }
        public string Tag { get; set; }
        public Autodesk.Revit.DB.Curve OriginalCurve { get; set; }
        public bool IntersectsOuterProfile { get; set; }

        public bool IsInnerSplittingCurve { get; set; }

        public Element SplitCurveGeneratingElement { get; set; }

        /// <summary>
        /// Sets the original curve but leaves IsInnerSplittingCurve false.
        /// </summary>
        public SplittingCurve(Autodesk.Revit.DB.Curve intersectionLine,
                              Autodesk.Revit.DB.Curve originalCurve,
                              string tag,
                              bool intersectsOuterProfile = false,
                              Element splitCurveGeneratingElement = null)
        {
            SplitCurve = intersectionLine;
            OriginalCurve = originalCurve;
            Tag = tag;
            IntersectsOuterProfile = intersectsOuterProfile;
            SplitCurveGeneratingElement = splitCurveGeneratingElement;
        }

        /// <summary>
        /// Leaves OriginalCurve null, so code reading the source curve gets nothing from instances
        /// built here.
        /// </summary>
        public SplittingCurve(Autodesk.Revit.DB.Curve intersectionLine,
            string tag, bool intersectsOuterProfile = false, bool isInnerSplittingCurve = false,
            Element splitCurveGeneratingElement = null)
        {
            SplitCurve = intersectionLine;
            Tag = tag;
            IntersectsOuterProfile = intersectsOuterProfile;
            IsInnerSplittingCurve = isInnerSplittingCurve;
            SplitCurveGeneratingElement = splitCurveGeneratingElement;
        }

        /// <summary>
        /// Copies each property by reference, so the curves and the element are shared, not
        /// duplicated.
        /// </summary>
        public SplittingCurve(SplittingCurve baseCurve)
        {
            SplitCurve = baseCurve.SplitCurve;
            Tag = baseCurve.Tag;
            OriginalCurve = baseCurve.OriginalCurve;
            IntersectsOuterProfile = baseCurve.IntersectsOuterProfile;
            IsInnerSplittingCurve = baseCurve.IsInnerSplittingCurve;
            SplitCurveGeneratingElement = baseCurve.SplitCurveGeneratingElement;
        }

        /// <summary>
        /// MemberwiseClone copies the same six property values, so this gives the same shallow
        /// result as the copy constructor.
        /// </summary>
        public SplittingCurve CloneSplittingCurve()
        {
            return (SplittingCurve)MemberwiseClone();
        }
    }
}
