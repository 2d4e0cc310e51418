using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Geometry;
using MideLia.Geometry.DataClasses;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Utilities.SerializationUtils;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Sizes, order and framing state of the openings of a frame.
    /// </summary>
    public static class FrameOpeningUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// True when the opening has a frame under its sill with members along the frame.
        /// </summary>
        public static bool DoesSillFrameExists(FrameOpening fOpening, FrameVectorBase fv)
        {
            return HasHorizontalSegments(fOpening?.SillFrame, fv);
        }

        /// <summary>
        /// True when the opening has a frame over its header with members along the frame.
        /// </summary>
        public static bool DoesHeaderFrameExists(FrameOpening fOpening, FrameVectorBase fv)
        {
            return HasHorizontalSegments(fOpening?.HeaderFrame, fv);
        }

        private static bool HasHorizontalSegments(DataClasses.Opening.Header.OpeningHeaderFrame frame, FrameVectorBase fv)
        {
            if (frame == null)
            {
                return false;
            }
            return frame.GetAllSegments(true).Any(x =>
            {
                Curve curve = x?.ProfileCurve?.GetCurve();
                if (curve == null)
                {
                    return false;
                }
                if (fv?.LeftToRight == null)
                {
                    return true;
                }
                return Math.Abs((curve.GetEndPoint(1) - curve.GetEndPoint(0)).DotProduct(fv.LeftToRight)) > Tolerance;
            });
        }

        /// <summary>
        /// The opening's width and height: a door's or window's own (or its type's) width and
        /// height, or the extent of a rectangular opening cut in the host.
        /// </summary>
        public static void GetWidthAndHeight(Element opening, FramingHost host, out double width, out double height)
        {
            width = 0;
            height = 0;
            if (opening is FamilyInstance instance)
            {
                width = GetSize(instance, BuiltInParameter.FAMILY_WIDTH_PARAM, "Width");
                height = GetSize(instance, BuiltInParameter.FAMILY_HEIGHT_PARAM, "Height");
                return;
            }
            if (opening is Autodesk.Revit.DB.Opening hostOpening && hostOpening.BoundaryRect != null && hostOpening.BoundaryRect.Count >= 2)
            {
                XYZ start = hostOpening.BoundaryRect[0];
                XYZ end = hostOpening.BoundaryRect[1];
                XYZ diagonal = end - start;
                height = Math.Abs(diagonal.Z);
                width = Math.Sqrt(diagonal.X * diagonal.X + diagonal.Y * diagonal.Y);
                return;
            }
            BoundingBoxXYZ box = opening?.get_BoundingBox(null);
            if (box != null)
            {
                XYZ size = box.Max - box.Min;
                height = size.Z;
                width = Math.Sqrt(size.X * size.X + size.Y * size.Y);
            }
        }

        public static double GetWidth(Element opening)
        {
            GetWidthAndHeight(opening, null, out double width, out _);
            return width;
        }

        private static double GetSize(FamilyInstance instance, BuiltInParameter builtIn, string name)
        {
            Parameter parameter = instance.get_Parameter(builtIn) ?? instance.LookupParameter(name)
                                  ?? instance.Symbol?.get_Parameter(builtIn) ?? instance.Symbol?.LookupParameter(name);
            return parameter != null && parameter.StorageType == StorageType.Double ? parameter.AsDouble() : 0;
        }

        /// <summary>
        /// The openings from the lowest to the highest (by the lowest point of their outline along
        /// the direction), the ones at the same height in their former order.
        /// </summary>
        public static List<FrameOpening> SortFrameOpenings(List<FrameOpening> openings, XYZ bottomToTop)
        {
            if (openings == null)
            {
                return new List<FrameOpening>();
            }
            return openings.Select((opening, index) => new { opening, index })
                .OrderBy(x => Math.Round(GetLowestPosition(x.opening, bottomToTop), 6))
                .ThenBy(x => x.index)
                .Select(x => x.opening)
                .ToList();
        }

        private static double GetLowestPosition(FrameOpening opening, XYZ bottomToTop)
        {
            var model = opening?.OpeningInfo?.ProfileOfOpening;
            var curves = new List<Curve>();
            if (model?.BottomCurves != null)
            {
                curves.AddRange(model.BottomCurves.Where(x => x != null));
            }
            if (!curves.Any() && model?.TopCurves != null)
            {
                curves.AddRange(model.TopCurves.Where(x => x != null));
            }
            if (!curves.Any() || bottomToTop == null)
            {
                return double.MaxValue;
            }
            return curves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).Min(x => x.DotProduct(bottomToTop));
        }

        /// <summary>
        /// The opening of the frame that has a segment (header, sill, king or trimmer) with the
        /// UID; null when none has.
        /// </summary>
        public static FrameOpening SearchFrameOpeningBySegmentUid(TotalFrame frame, string segmentUid)
        {
            if (frame?.FrameOpenings == null || string.IsNullOrWhiteSpace(segmentUid))
            {
                return null;
            }
            return frame.FrameOpenings.FirstOrDefault(opening =>
                opening != null &&
                (opening.OpeningHeader?.TopSegment?.UID == segmentUid
                 || opening.OpeningSill?.BottomSegment?.UID == segmentUid
                 || opening.GetAllKingStudSegments().Any(x => x?.UID == segmentUid)
                 || opening.GetAllTrimmerStudSegments().Any(x => x?.UID == segmentUid)));
        }
    
        /// <summary>
        /// True when the middle point and both end points reach the host's profile going in the
        /// direction (a header can be stood on the profile above it, a sill on the one below).
        /// </summary>
        public static bool CanPointsConnectToProfileByDirection(IProfileIntersectionProvider intersectManager, XYZ middlePoint,
            XYZ startPoint, XYZ endPoint, XYZ direction)
        {
            if (intersectManager == null || direction == null)
            {
                return false;
            }
            foreach (XYZ point in new[] { middlePoint, startPoint, endPoint })
            {
                if (point == null)
                {
                    return false;
                }
                intersectManager.ProvideIntersection(null, point, direction, out _, out XYZ reached);
                if (reached == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The openings of the host to frame: a FrameOpening for every door, window and
        /// rectangular opening hosted by it (only those in onlyOpeningIds when given), each with
        /// its outline on the frame plane. onProfileAnalysed is called last with the host's
        /// profile model, so the caller can rebuild its models if the profile changed meanwhile.
        /// </summary>
        public static List<FrameOpening> GetOpeningsForFraming(FramingHost frameHost, FamilySymbol framingSymbol,
            TotalFrame frame, HostObjectProfileInLayer wallsProfile, ICollection<ElementId> onlyOpeningIds,
            ProfileCurveModel profileCurveModel, ProfileCurveModel profileWithOpeningsCurveModel,
            Func<ProfileCurveModel, Tuple<ProfileCurveModel, ProfileCurveModel>> onProfileAnalysed)
        {
            var result = new List<FrameOpening>();
            Document doc = frameHost.Document;
            foreach (ElementId id in frameHost.ParentHost.FindInserts(true, false, false, false))
            {
                if (onlyOpeningIds != null && !onlyOpeningIds.Contains(id))
                {
                    continue;
                }
                Element opening = doc.GetElement(id);
                ProfileCurveModel profileOfOpening = GetOpeningProfile(opening, wallsProfile.ProfilePlane);
                if (profileOfOpening == null)
                {
                    continue;
                }
                if (opening is FamilyInstance)
                {
                    result.Add(new FrameOpening(opening, framingSymbol, frame, wallsProfile, profileOfOpening));
                }
                else if (opening is Autodesk.Revit.DB.Opening hostOpening)
                {
                    result.Add(new FrameOpening(hostOpening, framingSymbol, frame, wallsProfile, profileOfOpening));
                }
            }
            onProfileAnalysed?.Invoke(profileCurveModel);
            return result;
        }

        /// <summary>
        /// The opening's box on the frame plane as a rectangle split into bottom, right, top and
        /// left; null when the opening has no box or no extent on the plane.
        /// </summary>
        private static ProfileCurveModel GetOpeningProfile(Element opening, FrameDatumPlane plane)
        {
            BoundingBoxXYZ box = opening?.get_BoundingBox(null);
            if (box == null)
            {
                return null;
            }
            XYZ x = plane.LeftToRight.Normalize();
            XYZ y = plane.BottomToTop.Normalize();
            Transform transform = box.Transform ?? Transform.Identity;
            var corners = new List<XYZ>();
            foreach (double px in new[] { box.Min.X, box.Max.X })
            {
                foreach (double py in new[] { box.Min.Y, box.Max.Y })
                {
                    foreach (double pz in new[] { box.Min.Z, box.Max.Z })
                    {
                        corners.Add(transform.OfPoint(new XYZ(px, py, pz)));
                    }
                }
            }
            double minU = corners.Min(p => p.DotProduct(x)), maxU = corners.Max(p => p.DotProduct(x));
            double minV = corners.Min(p => p.DotProduct(y)), maxV = corners.Max(p => p.DotProduct(y));
            if (maxU - minU < Tolerance || maxV - minV < Tolerance)
            {
                return null;
            }
            XYZ Point(double u, double v) => plane.PushPointsOnPlane(x * u + y * v);
            var curves = new List<Curve>
            {
                Line.CreateBound(Point(minU, minV), Point(maxU, minV)),
                Line.CreateBound(Point(maxU, minV), Point(maxU, maxV)),
                Line.CreateBound(Point(maxU, maxV), Point(minU, maxV)),
                Line.CreateBound(Point(minU, maxV), Point(minU, minV))
            };
            return ProfileCurveModelAnalyzer.GetProfileCurveModel(curves, x, y, true);
        }

        /// <summary>
        /// Joins the openings the host stores as joined (a map on the host: joined opening uid to
        /// the list of the uids of its openings): the first opening of each join found holds the
        /// join with all its openings, and the other openings of the join leave the list. Openings
        /// of joins no longer stored lose their join. A join with fewer than two openings of the
        /// list is dropped.
        /// </summary>
        public static void RecalculateJoinedOpenings(List<FrameOpening> frameOpenings, TotalFrame frame,
            FramingHost frameHost, FrameDatumPlane profilePlane)
        {
            // Joined openings are taken apart first, so each join is rebuilt from its members.
            foreach (FrameOpening joined in frameOpenings.Where(x => x.JoinedOpening != null).ToList())
            {
                foreach (FrameOpening member in joined.JoinedOpening.OpeningsInJoin.Where(x => x != joined && !frameOpenings.Contains(x)))
                {
                    member.JoinedOpening = null;
                    frameOpenings.Add(member);
                }
                joined.JoinedOpening = null;
            }

            Schema schema = FrameHostJoinedOpeningsExtendedData.GetSchema();
            Entity entity = schema == null ? null : frameHost.DirectFrameHost.GetEntity(schema);
            if (entity == null || !entity.IsValid())
            {
                return;
            }
            IDictionary<string, string> joins = entity.Get<IDictionary<string, string>>(FrameHostJoinedOpeningsExtendedData.FieldName);
            foreach (KeyValuePair<string, string> join in joins ?? new Dictionary<string, string>())
            {
                var uids = Serializer.DeserializeXml(join.Value, typeof(JoinedOpenig), true) as JoinedOpenig;
                List<FrameOpening> members = frameOpenings
                    .Where(x => x.OpeningInfo != null && uids != null && uids.JoinedOpenings.Contains(x.OpeningInfo.OpeningUID))
                    .ToList();
                if (members.Count < 2)
                {
                    continue;
                }
                FrameOpening first = members[0];
                first.JoinedOpening = new JoinedFrameOpening { OpeningUid = join.Key, OpeningsInJoin = members };
                frameOpenings.RemoveAll(x => members.Contains(x) && x != first);
            }
        }

        /// <summary>
        /// The UID of the first segment (left group first) at whose end, lengthened by
        /// lengthenDist, a king stud standing along bottomToTop passes through the point; the
        /// point on that king stud line level with the segment end is given out. Null when none.
        /// </summary>
        public static string FindJoinsToKingStud<T>(XYZ point, LeftProfileSegmentGroup<T> leftSegmentGroup,
            RightProfileSegmentGroup<T> rightSegmentGroup, out XYZ intersectionPoint, XYZ bottomToTop,
            double lengthenDist = 0) where T : ProfileSegment
        {
            intersectionPoint = null;
            XYZ up = bottomToTop.Normalize();
            IEnumerable<T> segments = (leftSegmentGroup?.Segments ?? new List<T>())
                .Concat(rightSegmentGroup?.Segments ?? new List<T>());
            foreach (T segment in segments)
            {
                Curve curve = segment.ProfileCurve?.GetCurve();
                if (curve == null)
                {
                    continue;
                }
                if (lengthenDist > Tolerance)
                {
                    curve = CurveUtils.LenthenCurve(curve, lengthenDist, lengthenDist);
                }
                foreach (XYZ end in new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) })
                {
                    XYZ offset = point - end;
                    if ((offset - up * offset.DotProduct(up)).GetLength() < Tolerance)
                    {
                        intersectionPoint = end;
                        return segment.UID;
                    }
                }
            }
            return null;
        }
    }
}
