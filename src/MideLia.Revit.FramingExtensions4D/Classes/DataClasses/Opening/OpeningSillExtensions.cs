/*
 * Extension methods that turn a sill's custom connection into heights and trimmer offsets, and
 * that find the sill's beams in the Revit document. Each height and offset method builds a
 * CustomJoinDimensionAnalyzer from the sill settings, the current layer width and the document.
 * Some of them divide the result by the cosine of the host slope through GetRecalculatedIfNeeded.
 * Beam lookups go through GetSillBeams, so HasSillBeams and the bottom-beam fallback receive a
 * list even when the sill is null or the read throws. Several methods catch every exception and
 * fall back to zero, the unchanged offset, null or an empty list.
 */
using MideLia.Repository;
using Autodesk.Revit.DB;
using System.Linq;
using MideLia.GeometryAnalyzer.Calculators;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Sill counterparts of the header helpers, measuring downward by negating the bottom-to-top
    /// vector.
    /// </summary>
    public static class OpeningSillExtensions
    {
        /// <summary>
        /// The dimension is read from an analyzer built on the sill's own Doc, measured along the
        /// sill's bottom-to-top vector with the false flag, where the top support header passes
        /// true.
        /// </summary>
        static double GetCustomSillHeight(this SharedSegmentAndSill openingSill, Document doc, FrameVectorBase fv, bool recalculateIfNotRotateBySlope = false)
        {
            double ans = 0;
            try
            {
              
                CustomJoinDimensionAnalyzer customJDA = new CustomJoinDimensionAnalyzer(openingSill.SillSettings.CustomConnection, openingSill.CurrentLayerWidth, openingSill.Doc);
                // Sill height is slope-corrected when recalculateIfNotRotateBySlope is set.
                return GetRecalculatedIfNeeded(openingSill.Sill, customJDA.GetCustomDimension(openingSill.Fv.BottomToTop, openingSill.Fv.Normal, false), recalculateIfNotRotateBySlope);
            

               
            }
            catch
            {

            }
            // Reached only when building the analyzer, reading the dimension or the slope step
            // throws.
            return 0.0;
        }
        
        /// <summary>
        /// Any non-null sill is treated as custom here, without an IsCustom check.
        /// </summary>
        public static double GetSillHeight(this SharedSegmentAndSill openingSill, bool recalculateIfNotRotateBySlope = false)
        {
            double ans = 0;
            try
            {
                if (openingSill != null)
                {
                    return GetCustomSillHeight(openingSill, openingSill.Doc, openingSill.Fv, recalculateIfNotRotateBySlope);
                }
            }
            catch
            {

            }
            // A null sill or any exception from the height calculation gives 0.
            return ans;
        }

        /// <summary>
        /// Divides by SafeCos of FrameHostSlope: a slope whose cosine is 0.5 turns 0.3 into 0.6,
        /// and with the flag off the value passes through unchanged.
        /// </summary>
        public static double GetRecalculatedIfNeeded(this OpeningSill openingSill, double dimension, bool recalculateIfNotRotateBySlope)
        {
            if (recalculateIfNotRotateBySlope)
            {
                return dimension / DoubleUtilities.SafeCos(openingSill.FrameHostSlope);
            }
            else
            {
                return dimension;
            }
        }

        /// <summary>
        /// Drops the stopping index and reaches the full overload through the one below, so slope
        /// correction stays on.
        /// </summary>
        public static double GetTopOffsetForBottomTrimmer(this SharedSegmentAndSill openingSill, double bottomOffset, out double lastSillElementSideWidth)
        {
            int stoppingIndex;
            return GetTopOffsetForBottomTrimmer(openingSill, bottomOffset, out lastSillElementSideWidth, out stoppingIndex);
        }

        /// <summary>
        /// Passes true for recalculateIfNotRotateBySlope, so the short overloads return
        /// slope-corrected values, while a direct call that relies on the optional defaults gets
        /// uncorrected ones.
        /// </summary>
        public static double GetTopOffsetForBottomTrimmer(this SharedSegmentAndSill openingSill, double bottomOffset, out double lastSillElementSideWidth, out int flangeElementIndex)
        {
            return GetTopOffsetForBottomTrimmer(openingSill, bottomOffset, out lastSillElementSideWidth, out flangeElementIndex, true, false);
        }

        /// <summary>
        /// The sill version applies the slope correction to the first item spacing as well, where
        /// the header version adds it uncorrected.
        /// </summary>
        public static double GetTopOffsetForBottomTrimmer(this SharedSegmentAndSill openingSill, double bottomOffset, out double lastSillElementSideWidth, out int stoppingIndex, bool recalculateIfNotRotateBySlope = false, bool offsetInSlopeFlangeInStandart = false)
        {
            // The outputs are set before the null check, so a null sill returns 0 with width 0 and
            // index -1.
            lastSillElementSideWidth = 0;
            stoppingIndex = -1;
            if (openingSill != null)
            {
                CustomJoinDimensionAnalyzer custPassThroughCalc = new CustomJoinDimensionAnalyzer(openingSill.SillSettings.CustomConnection, openingSill.CurrentLayerWidth, openingSill.Doc);
                // Negating bottom-to-top measures pass-through downward from the sill.
                double passThrough = custPassThroughCalc.GetPassThroughFromJoinEnd(openingSill.Fv.BottomToTop.Negate(), openingSill.Fv.Normal, out lastSillElementSideWidth, out stoppingIndex);
                passThrough = GetRecalculatedIfNeeded(openingSill.Sill, passThrough, recalculateIfNotRotateBySlope);
                lastSillElementSideWidth = GetRecalculatedIfNeeded(openingSill.Sill, lastSillElementSideWidth, recalculateIfNotRotateBySlope);

                // The first item spacing is corrected too, but bottomOffset is not. For example,
                // pass-through 0.2, spacing 0.05, bottomOffset 0.1 and cosine 0.5 give 0.4 + 0.1 +
                // 0.1 = 0.6.
                double ans = GetRecalculatedIfNeeded(openingSill.Sill, openingSill.SillSettings.CustomConnection.GetFirstItemSpacing(), recalculateIfNotRotateBySlope);

                // No exception is caught in this method, so analyzer failures reach the caller.
                return passThrough + bottomOffset + ans;
            }
            return 0;
        }

  
        /// <summary>
        /// Measures from the join start rather than the join end and applies no slope correction.
        /// For example, offset 0.1, pass-through 0.3 and spacing 0.05 return 0.45, and a non-custom
        /// sill or an exception returns the offset as given.
        /// </summary>
        public static double GetBottomOffsetForTrimmerWithoutOpeningOffset(this SharedSegmentAndSill openingSill, double offset, out double flangeOfElementThatStopsPassThrough, out int stoppingIndex)
        {
            flangeOfElementThatStopsPassThrough = 0;
            stoppingIndex = -1;
            try
            {
                if (openingSill.IsCustom())
                {

                    CustomJoinDimensionAnalyzer custPassThroughCalc = new CustomJoinDimensionAnalyzer(openingSill.SillSettings.CustomConnection, openingSill.CurrentLayerWidth, openingSill.Doc);
                    double passThrough = custPassThroughCalc.GetPassThroughFromJoinStart(openingSill.Fv.BottomToTop.Negate(), openingSill.Fv.Normal, out flangeOfElementThatStopsPassThrough, out stoppingIndex);
                    offset += passThrough + openingSill.SillSettings.CustomConnection.GetFirstItemSpacing();
                    return offset;
                }
                else
                {
                    return offset;
                }
            }
            catch
            {

            }
            return offset;
        }
        
        /// <summary>
        /// Returns false for a null sill or one with no beams.
        /// </summary>
        public static bool HasSillBeams(this OpeningSill openingSill, Document doc)
        {
            // With a null sill the ?. chain yields null, which ?? turns into false.
            return openingSill?.GetSillBeams(doc).Any() ?? false;
        }
        
        public static System.Collections.Generic.List<FamilyInstance> GetSillBeams(this OpeningSill openingSill, Document doc)
        {
            try
            {
                if (openingSill != null)
                {
                    // The true flag is passed here, and GetMostBottomSillBeam relies on this list
                    // for its fallback.
                    return openingSill.GetAllBeams(doc, true);
                }
            }
            catch
            {

            }
            // A new empty list is returned for a null sill or a failed read, so callers can use
            // Any without a null check.
            return new System.Collections.Generic.List<FamilyInstance>();
        }

        public static FamilyInstance GetMostBottomSillBeam(this OpeningSill openingSill, Document doc, bool acceptRotatedXBeams = true)
        {
            FamilyInstance ans = null;
            try
            {
                // A null document returns null without reading the sill. A null sill also ends as
                // null, through the empty list or the catch.
                if (doc != null)
                {
                    if (!acceptRotatedXBeams)
                    {
                        // Excludes only the exact tag "SillX1", unlike the prefix match used for
                        // headers; LastOrDefault gives null when nothing matches, so the fallback
                        // below is reached.
                        FramingBeam vert = openingSill.BottomSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.LastOrDefault(x => x.Tag != "SillX1");

                        if (vert != null)
                        {
                            // Takes the last piece of the matching beam after splitting. If the
                            // beam has no pieces, the code falls through to the whole-sill list.
                            ans = vert.GetBeamAndSplittedBeams(doc, true).LastOrDefault();
                            if (ans != null)
                            {
                                return ans;
                            }
                        }
                    }
                    
                    // Fallback reads all sill beams including split ones and takes the last.
                    var axBeams = openingSill.GetSillBeams(doc);

                    // The Any check keeps ans null for a sill with no beams.
                    if (axBeams.Any())
                    {
                        ans = axBeams.LastOrDefault();
                    }

                }
            }
            catch
            {

            }
            return ans;
        }

        /// <summary>
        /// Takes the first beam of the bottom segment as the topmost sill beam.
        /// </summary>
        public static FamilyInstance GetMostTopSillBeam(this OpeningSill openingSill, Document doc)
        {
            try
            {
                if (openingSill != null)
                {
                    // Unlike GetSillBeams, this reads only the bottom segment and passes no second
                    // flag. An empty segment gives null through FirstOrDefault, as does a null
                    // sill or an exception.
                    return openingSill.BottomSegment.GetAllBeams(doc).FirstOrDefault();
                }
            }
            catch
            {

            }
            return null;
        }
    }
}
