/*
 * Holds the framing segments above or below an opening, built from either the top or the bottom
 * profile curves, along with nested child frames, vertical segment groups and top ridge cripples.
 * The beam and segment queries walk the frame's own segments first and then its children. They
 * wrap their work in empty catches, so a failure gives a partial or empty list rather than an
 * exception. GetIntersection casts an unbounded line from a point along the cripple direction and
 * gathers hits from three places: segment beams, offset opening curves where a segment has no
 * beams, and each child's chosen hit. It then keeps one of these hits.
 */
using MideLia.ElementUtils.StorageClasses;
using MideLia.Geometry;
using MideLia.Geometry.Comparers;
using MideLia.Geometry.DataClasses;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header
{
    public class OpeningHeaderFrame
    {
        /// <summary>
        /// GetAllBeams and GetIntersection read child frames recursively, but GetAllSegments and
        /// GetSingleHeaderFrames read them only one level deep.
        /// </summary>
        private List<OpeningHeaderFrame> _childFrames = new List<OpeningHeaderFrame>();
        private List<VerticalFrameSegmentGroup> _verticalSegmentGroups = new List<VerticalFrameSegmentGroup>();
        /// <summary>
        /// GetAllBeams appends its beams last. If this is replaced with null, that call throws
        /// inside its catch and the ridge beams are left out.
        /// </summary>
        private TopRidgeCrippleManager _topCripleRidges = new TopRidgeCrippleManager();
        /// <summary>
        /// Stays null after the parameterless constructor, and also when the profile model or its
        /// TopCurves is null. GetMostLeftSegment and GetMostRightSegment then throw.
        /// </summary>
        public LeftProfileSegmentGroup<BottomProfileSegment> Segments { get; set; }
        public List<VerticalFrameSegmentGroup> VerticalSegmentGroups { get => _verticalSegmentGroups; set => _verticalSegmentGroups = value; }
        public List<OpeningHeaderFrame> ChildFrames { get => _childFrames; set => _childFrames = value; }
        public TopRidgeCrippleManager TopCripleRidges { get => _topCripleRidges; set => _topCripleRidges = value; }

        /// <summary>
        /// Leaves Segments null, while the list properties already hold empty lists.
        /// </summary>
        public OpeningHeaderFrame()
        {

        }
        /// <summary>
        /// Creates frame segments from profile curves
        /// </summary>
        /// <param name="profileCurveModel"></param>
        /// <param name="isTop"></param>
        public OpeningHeaderFrame(ProfileCurveModel profileCurveModel, bool isTop)
        {
            InitalizeEmpty(profileCurveModel, isTop);
        }

        /// <summary>
        /// Builds Segments from the top curves, or from the bottom curves when isTop is false, but
        /// only if TopCurves is non-null. A model with bottom curves and a null TopCurves therefore
        /// gets no Segments. Each curve becomes a left-side bottom profile segment numbered by its
        /// list index; for example, three curves give indices 0, 1 and 2.
        /// </summary>
        private void InitalizeEmpty(ProfileCurveModel profileCurveModel, bool isTop)
        {
            if (profileCurveModel != null && profileCurveModel.TopCurves != null)
            {
                Segments = new LeftProfileSegmentGroup<BottomProfileSegment>();

                List<Curve> curves = profileCurveModel.TopCurves;
                if (!isTop)
                {
                    curves = profileCurveModel.BottomCurves;
                }

                // A null curve list leaves Segments as an empty group rather than null.
                for (int i = 0; curves != null && i < curves.Count; i++)
                {
                    Curve curve;
                    try
                    {
                        curve = curves[i];
                    }
                    catch
                    {
                        // If reading the curve throws, a unit line from the origin along X is used
                        // in its place, so that index still gets a segment.
                        curve = Geometry.LineUtils.NewLineBound(XYZ.Zero, XYZ.BasisX); 
                    }
                    BottomLeftProfileSegment bSegment = new BottomLeftProfileSegment(curve, i, null, FrameSide.Left);
                    this.Segments.Segments.Add(bSegment);
                }
            }
        }

        /// <summary>
        /// Returns the most left beams for special case
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public List<FamilyInstance> GetMostLeftBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                // Throws when Segments is null or has no entries, and the catch turns that into an
                // empty list.
                beams = GetMostLeftSegment().GetAllBeams(doc);
            }
            catch { }

            return beams;
        }

        /// <summary>
        /// Returns the most right beams for special case 
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public List<FamilyInstance> GetMostRightBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                beams = GetMostRightSegment().GetAllBeams(doc);
            }
            catch { }
            return beams;
        }
        public BottomProfileSegment GetMostLeftSegment()
        {
            // Throws on a null Segments or an empty list. The beam methods in this class catch
            // that, but other callers receive the exception.
            return Segments.Segments[0];
        }
        public BottomProfileSegment GetMostRightSegment()
        {
            return Segments.Segments.Last();
        }

        /// <summary>
        /// Gets all beams
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="getChilds"></param>
        /// <returns></returns>
        public List<FamilyInstance> GetAllBeams(Document doc, bool getChilds = true)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                if (Segments != null)
                {
                    foreach (var seg in Segments.Segments)
                    {
                        // Each segment is read in its own try, so one failing segment does not
                        // stop the others.
                        try
                        {
                            beams.AddRange(seg.GetAllBeams(doc));
                        }
                        catch { }
                    }
                }

                if (ChildFrames != null & getChilds)
                {
                    // Children are asked with getChilds true, so the whole subtree is collected
                    // however deeply it is nested.
                    ChildFrames.ForEach(chFrame => beams.AddRange(chFrame.GetAllBeams(doc, true)));
                }

                // Ridge beams come last. If an earlier step throws outside the per-segment try,
                // the remaining beams are dropped and only what was already added is returned.
                beams.AddRange(TopCripleRidges.GetAllBeams(doc));
            }
            catch { }

            return beams;
        }
        /// <summary>
        /// Gets all segments
        /// </summary>
        /// <param name="getChilds"></param>
        /// <returns></returns>
        public List<BottomProfileSegment> GetAllSegments(bool getChilds = true)
        {
            List<BottomProfileSegment> beams = new List<BottomProfileSegment>();
            try
            {
                if (Segments != null && Segments.Segments != null)
                {
                    beams.AddRange(Segments.Segments);
                }

                if (ChildFrames != null & getChilds)
                {
                    // Adds only the direct children's own segments; grandchildren are not reached
                    // here.
                    beams.AddRange(ChildFrames.Where(x => x.Segments != null && x.Segments.Segments != null).SelectMany(x => x.Segments.Segments));
                }
            }
            catch { }

            return beams;
        }

        /// <summary>
        /// For special case 
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public List<FamilyInstance> GetHeaderFrameStudBeams(Document doc)
        {
            List<FamilyInstance> beams = new List<FamilyInstance>();
            try
            {
                // Reads only the vertical segment groups; neither the profile segments nor the
                // child frames contribute.
                if (VerticalSegmentGroups != null)
                {
                    foreach (var group in VerticalSegmentGroups)
                    {
                        if (group != null && group.Segments != null)
                        {
                            foreach (VerticalFrameSegment vs in group.Segments)
                            {
                                beams.AddRange(vs.GetAllBeams(doc));
                            }
                        }
                    }
                }
            }
            catch { }

            return beams;
        }


        /// <summary>
        /// Gets point of intersection
        /// </summary>
        /// <param name="fOpening"></param>
        /// <param name="fv"></param>
        /// <param name="doc"></param>
        /// <param name="point"></param>
        /// <param name="header"></param>
        /// <param name="frame"></param>
        /// <returns></returns>
        public PointAndElement GetIntersection(FrameOpening fOpening, FrameVectorBase fv, Document doc, XYZ point, bool header, TotalFrame frame)
        {
            // The helper receives a predicate matching segments whose profile direction is
            // collinear with the frame's bottom-to-top vector within 0.001. Below, it supplies the
            // curve that each beam is intersected with.
            SpecialCaseCripplePlacementOnSteepedHeaderSill specialCase = new SpecialCaseCripplePlacementOnSteepedHeaderSill(this.Segments?.Segments, x => fv.BottomToTop.IsCollinearVectors(x.ProfileCurve.GetVector(), 0.001), frame, fOpening, doc, header);

            PointAndElement pointAndElemnt = null;
            try
            {

                List<PointAndElement> pointAndElemnts = new List<PointAndElement>();
                XYZ vectorAlongCripple = fv.BottomToTop;

                // For a header the search line points bottom to top. For a sill it is reversed,
                // which changes the direction used to rank the hits.
                if (!header)
                {
                    vectorAlongCripple = fv.BottomToTop.Negate();
                }

                // Because the line is unbound, it meets curves on both sides of point.
                Line lineGoing = Geometry.LineUtils.NewLineUnbound(point, vectorAlongCripple);


                foreach (var seg in this.Segments.Segments)
                {
                    var beams = seg.GetAllBeams(doc);

                    if (beams.Any())
                    {
                        foreach (FamilyInstance beam in beams)
                        {
                            bool lengthenedSpecialCase;
                            var intersetion = specialCase.GetCrippleBoundCurveFromBeam(beam, seg, out lengthenedSpecialCase).GetIntersectPointsReal(lineGoing)?.FirstOrDefault();

                            if (intersetion != null)
                            {
                                pointAndElemnt = new PointAndElement(intersetion, beam, lengthenedSpecialCase: lengthenedSpecialCase);
                                pointAndElemnts.Add(pointAndElemnt);
                            }
                        }
                    }
                    else
                    {
                        // if segment is flat, there is place for placing cripple
                        ProfileCurveModel profileCurveModel = fOpening.OpeningInfo.GetOffsetedProfileCurveModelOfOpening(fOpening, fv, true, fOpening.GetTopOffset(true), fOpening.GetBottomOffset(true), true, true);
                        // Segments without beams fall back to the opening's offset profile curves:
                        // top curves for a header, bottom curves for a sill. Hits found this way
                        // carry no element.
                        if (profileCurveModel != null)
                        {
                            var curves = profileCurveModel.BottomCurves;
                            if (header)
                            {
                                curves = profileCurveModel.TopCurves;
                            }
                            foreach (var curve in curves)
                            {
                                var intersetion = curve.GetIntersectPointsReal(lineGoing)?.FirstOrDefault();
                                if (intersetion != null)
                                {
                                    pointAndElemnt = new PointAndElement(intersetion);
                                    pointAndElemnts.Add(pointAndElemnt);
                                }
                            }
                        }
                    }
                }

                if (ChildFrames != null)
                {
                    foreach (OpeningHeaderFrame child in this.ChildFrames)
                    {
                        // Each child returns its own single chosen hit, so at most one point per
                        // child joins the candidates.
                        pointAndElemnt = child.GetIntersection(fOpening, fv, doc, point, header, frame);
                        if (pointAndElemnt != null)
                        {
                            pointAndElemnts.Add(pointAndElemnt);
                        }
                    }
                }


                // Candidates are sorted with a comparer built on the cripple direction, and the
                // last one is kept; an empty list gives null. If anything above throws, the method
                // returns whatever pointAndElemnt last held, which may be null.
                pointAndElemnt = pointAndElemnts.OrderBy(x => x.Point, new XYZ_ByDirectionComparer(vectorAlongCripple)).LastOrDefault();
            }
            catch { }

            return pointAndElemnt;
        }

        /// <summary>
        /// Gets single separated frames
        /// </summary>
        /// <returns></returns>
        public List<OpeningHeaderFrame> GetSingleHeaderFrames()
        {
            List<OpeningHeaderFrame> frames = new List<OpeningHeaderFrame>();
            // The frame itself comes first, followed only by its direct children.
            frames.Add(this);

            if (this.ChildFrames != null)
            {
                frames.AddRange(this.ChildFrames);
            }

            return frames;
        }

        /// <summary>
        /// Gets top cripple ridge beams or empty list
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        internal List<FamilyInstance> GetTopCrippleRidgeBeams(Document doc)
        {
            // Unlike GetAllBeams this has no catch, so a null TopCripleRidges throws to the
            // caller.
            return TopCripleRidges.GetAllBeams(doc);
        }
    }
}
