/*
 * Measures an opening header's framing. It fetches the first or last header beam instance from the
 * Revit document, and computes header heights and the offsets used to place trimmers against the
 * header. Custom headers (IsCustom) are measured by a CustomJoinDimensionAnalyzer built from the
 * header's custom connection, current layer width and document. Non-custom top support headers are
 * summed from layered symbol dimensions chosen by header-type counts. When the recalculate flag is
 * set, dimensions go through GetRecalculatedIfNeeded, which divides them by the safe cosine of the
 * host slope. Most methods catch every exception and return 0 or null instead.
 */
using MideLia.Repository;
using Autodesk.Revit.DB;
using System.Linq;
using MideLia.GeometryAnalyzer.Calculators;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class OpeningHeaderExtensions
    {
        /// <summary>
        /// When acceptRotatedXBeams is false, this first tries the last framing beam whose Tag does
        /// not start with "HeaderX" and returns the last of that beam and its split beams.
        /// Otherwise it falls back to the last of all top-segment beams. It returns null if doc or
        /// openingHeader is null or nothing is found.
        /// </summary>
        public static FamilyInstance GetLastHeaderBeam(this OpeningHeader openingHeader, Document doc, bool acceptRotatedXBeams = true)
        {
            FamilyInstance ans = null;
            try
            {
                if (doc != null && openingHeader != null)
                {
                    if (!acceptRotatedXBeams)
                    {
                        // LastOrDefault gives null when no beam matches, so the fallback below
                        // is reached.
                        FramingBeam vert = openingHeader.TopSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.LastOrDefault(x => !x.Tag.StartsWith("HeaderX"));

                        if (vert != null)
                        {
                            ans = vert.GetBeamAndSplittedBeams(doc, true).LastOrDefault();
                            if (ans != null)
                            {
                                return ans;
                            }
                        }
                    }

                    // Reached when rotated X beams are accepted, when no non-"HeaderX" beam
                    // exists, or when that beam yields no instances.
                    if (openingHeader.TopSegment != null && openingHeader.TopSegment.ProfileCurve != null)
                    {
                        ans = openingHeader.TopSegment.GetAllBeams(doc).LastOrDefault();
                        
                    }



                }
            }
            catch
            {

            }

            return ans;
        }

        /// <summary>
        /// Returns null unless the header, document, top segment and profile curve are all present
        /// and the segment has at least one beam.
        /// </summary>
        public static FamilyInstance GetFirstHeaderBeam(this OpeningHeader openingHeader, Document doc)
        {
            FamilyInstance ans = null;
            try
            {
                if (openingHeader != null && doc != null && openingHeader.TopSegment != null && openingHeader.TopSegment.ProfileCurve != null)
                {
                    ans = openingHeader.TopSegment.GetAllBeams(doc).FirstOrDefault();
                }
            }
            catch
            {

            }
            return ans;
        }
        /// <summary>
        /// Discards the flange index and goes through the four-argument overload, so slope
        /// recalculation is switched on.
        /// </summary>
        public static double GetBottomOffsetForTopTrimmer(this SharedSegmentAndHeader openingHeader, double topOffset, out double lastHeaderElementSideWidth)
        {
            int flangeElementIndex;
            return GetBottomOffsetForTopTrimmer(openingHeader, topOffset, out lastHeaderElementSideWidth, out flangeElementIndex);
        }




        public static double GetBottomOffsetForTopTrimmer(this SharedSegmentAndHeader openingHeader, 
            double topOffset, out double lastHeaderElementSideWidth, out int flangeElementIndex)
        {
            // Passes recalculateIfNotRotateBySlope as true, unlike the false default of the full
            // overload.
            return GetBottomOffsetForTopTrimmer(openingHeader, topOffset, out lastHeaderElementSideWidth, out flangeElementIndex, true, false);
        }

        /// <summary>
        /// A null header gives 0, and a non-custom header gives topOffset with width 0 and index
        /// -1. A custom header gives the pass-through from the join end plus topOffset plus the
        /// first item spacing. Example: pass-through 0.5, SafeCos 0.5 with recalculation on,
        /// topOffset 0.1 and spacing 0.05 give 1.0 + 0.1 + 0.05 = 1.15.
        /// </summary>
        public static double GetBottomOffsetForTopTrimmer(this SharedSegmentAndHeader openingHeader, 
            double topOffset, out double lastHeaderElementSideWidth, out int flangeElementIndex, bool recalculateIfNotRotateBySlope = false, bool offsetInSlopeFlangeInStandart = false)
        {

            double ans = 0;
            flangeElementIndex = -1;
            lastHeaderElementSideWidth = 0;

            try
            {
                if (openingHeader != null)
                {
                    // Because topOffset is added first, a non-custom header, or a custom branch
                    // that throws, returns topOffset alone.
                    ans += topOffset;

                    if (openingHeader.IsCustom())
                    {
                        CustomJoinDimensionAnalyzer custPassThroughCalc = new CustomJoinDimensionAnalyzer(openingHeader.HeaderSettings.CustomConnection, openingHeader.CurrentLayerWidth, openingHeader.Doc);

                        double passThrough = custPassThroughCalc.GetPassThroughFromJoinEnd(openingHeader.Fv.BottomToTop, openingHeader.Fv.Normal, out lastHeaderElementSideWidth, out flangeElementIndex);

                        passThrough = GetRecalculatedIfNeeded(openingHeader.Header, passThrough, recalculateIfNotRotateBySlope);
                        lastHeaderElementSideWidth = GetRecalculatedIfNeeded(openingHeader.Header, lastHeaderElementSideWidth, recalculateIfNotRotateBySlope);

                        // The custom result is built directly from topOffset, so the running total
                        // ans is not used on this path.
                        return passThrough + topOffset + openingHeader.HeaderSettings.CustomConnection.GetFirstItemSpacing();
                    }
                }
            }
            catch
            {

            }
            return ans;
        }

        /// <summary>
        /// Unlike its neighbours, this is not an extension method and has no try/catch, so a null
        /// header or an analyzer failure propagates. It measures pass-through from the join start
        /// with no slope correction. A non-custom header returns offset unchanged, with flange 0
        /// and stoppingIndex -1.
        /// </summary>
        public static double GetTopOffsetForTrimerWithoutOpeningOffset(SharedSegmentAndHeader openingHeader, double offset, out double flange, out int stoppingIndex)
        {
            stoppingIndex = -1;
            flange = 0;
            if (openingHeader.IsCustom())
            {
                double flangeOfElementThatStopsPassThrough;
                CustomJoinDimensionAnalyzer custPassThroughCalc = new CustomJoinDimensionAnalyzer(openingHeader.HeaderSettings.CustomConnection, openingHeader.CurrentLayerWidth, openingHeader.Doc);
                double passThrough = custPassThroughCalc.GetPassThroughFromJoinStart(openingHeader.Fv.BottomToTop, openingHeader.Fv.Normal, out flangeOfElementThatStopsPassThrough, out stoppingIndex);
                offset += passThrough + openingHeader.HeaderSettings.CustomConnection.GetFirstItemSpacing();
                flange = flangeOfElementThatStopsPassThrough;
                return offset;
            }
            else
            {
                return offset;
            }
        }

        /// <summary>
        /// Non-custom headers always report height zero; custom heights are slope-corrected when
        /// recalculateIfNotRotateBySlope is set.
        /// </summary>
        public static double GetHeaderHeight(this SharedSegmentAndHeader openingHeader, bool recalculateIfNotRotateBySlope = false)
        {
            double ans = 0;
            try
            {
                if (openingHeader != null )
                {
                    if (openingHeader.IsCustom())
                    {
                        // The header's own Doc and Fv are passed, so callers supply only the slope
                        // flag.
                        return GetCustomHeaderHeight(openingHeader, openingHeader.Doc, openingHeader.Fv, recalculateIfNotRotateBySlope);
                    }
                }
            }
            catch
            {

            }

            return ans;
        }

        /// <summary>
        /// Builds an oriented box on the frame axes (normal, bottom-to-top, left-to-right), adds
        /// every header beam, and returns the box's extent along v3. The extent is slope-corrected
        /// if the flag is set, and the method returns 0 on any failure.
        /// </summary>
        static double GetCustomHeaderHeight(this SharedSegmentAndHeader openingHeader, Document doc, FrameVectorBase fv, bool recalculateIfNotRotateBySlope = false)
        {
            double ans = 0;
            try
            {
                XYZ v3 = fv.BottomToTop;
                OrientedBoundingBoxFromElements bbox = new OrientedBoundingBoxFromElements(fv.Normal, v3, fv.LeftToRight);
                bbox.Add(openingHeader.Header.GetAllBeams(doc, true), false);


                try
                {
                    // If the single-segment vector cannot be found, the exception is swallowed and
                    // v3 stays the frame's bottom-to-top direction.
                    v3 = openingHeader.Header.GetVectorOfSingleHeaderSegment(fv.Normal);
                }
                catch
                {
                }

                return GetRecalculatedIfNeeded(openingHeader.Header, bbox.GetDistanceInVector(v3), recalculateIfNotRotateBySlope);
            }
            catch
            {

            }
            return 0;
        }

        /// <summary>
        /// A custom header uses the analyzer's custom dimension. A non-custom header sums symbol
        /// sizes: one H of symbol 1 for any first-X count, B of symbols 1 to yFirstcount, one H of
        /// symbol 2 for any second-X count, and ySecondCount times B of symbol 3. Example: xFirst
        /// 2, yFirst 2, xSecond 0 and ySecond 1 give H1 + B1 + B2 + B3.
        /// </summary>
        public static double GetTopSupportHeaderHeight(this SharedSegmentAndHeaderSimple openingHeader, 
            LayeredSymbols headerSymbols, OpeningHeaderType headerType, bool recalculateIfNotRotateBySlope = false)
        {
            double ans = 0;
            try
            {
                if (openingHeader.IsCustom())
                {
                    CustomJoinDimensionAnalyzer customJDA = new CustomJoinDimensionAnalyzer(openingHeader.HeaderSettings.CustomConnection, openingHeader.CurrentLayerWidth, openingHeader.Doc);
                    ans = customJDA.GetCustomDimension(openingHeader.Fv.BottomToTop, openingHeader.Fv.Normal, true);
                    ans = GetRecalculatedIfNeeded(openingHeader.Header, ans, recalculateIfNotRotateBySlope);
                    return ans;
                }

                FrameSide side;
                int xFirstCount = OpeningHeaderTypeUtils.GetCountAndSindeInXDirectionFirst(headerType, out side);
                int yFirstcount = OpeningHeaderTypeUtils.GetCountInYDirectionFirst(headerType);
                int xSecondCount = OpeningHeaderTypeUtils.GetCountAndSindeInXDirectionSecond(headerType, out side);
                int ySecondCount = OpeningHeaderTypeUtils.GetCountInYDirectionSecond(headerType);

                // X counts are clamped to 1, so several X members in a layer add only one symbol
                // height.
                if (xSecondCount > 0)
                {
                    xSecondCount = 1;
                }

                if (xFirstCount > 0)
                {
                    xFirstCount = 1;
                }

                ans += xFirstCount * GetRecalculatedIfNeeded(openingHeader.Header, headerSymbols.GetSymbol(1).H, recalculateIfNotRotateBySlope);

                if (yFirstcount > 0)
                {
                    for (int i = 1; i <= yFirstcount; i++)
                    {
                        ans += GetRecalculatedIfNeeded(openingHeader.Header, headerSymbols.GetSymbol(i).B, recalculateIfNotRotateBySlope);
                    }

                }







                ans += xSecondCount * GetRecalculatedIfNeeded(openingHeader.Header, headerSymbols.GetSymbol(2).H, recalculateIfNotRotateBySlope);
                ans += ySecondCount * GetRecalculatedIfNeeded(openingHeader.Header, headerSymbols.GetSymbol(3).B, recalculateIfNotRotateBySlope);
            }
            catch
            {
            }

            return ans;
        }

        /// <summary>
        /// Divides by SafeCos of the host slope only when the flag is set. Example: 0.5 with
        /// SafeCos 0.8 becomes 0.625, and with the flag off 0.5 is returned unchanged.
        /// </summary>
        public static double GetRecalculatedIfNeeded(this OpeningHeader openingHeader, double dimension, bool recalculateIfNotRotateBySlope)
        {
            if (recalculateIfNotRotateBySlope)
            {
                return dimension / DoubleUtilities.SafeCos(openingHeader.FrameHostSlope);
            }
            else
            {
                return dimension;
            }
        }
    }
}
