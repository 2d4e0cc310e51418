// Stands in for the host's API (Autodesk.Revit.DB.PartUtils): makes one part per layer of walls and floors, and divides
// parts of straight walls along straight lines (and at levels) drawn on the wall's face.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class PartUtils
    {
        public static bool IsValidForCreateParts(Document document, LinkElementId hostOrLinkElementId)
        {
            var element = document.GetElement(hostOrLinkElementId.HostElementId);
            return element is HostObject && (document.GetElement(element.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure() != null;
        }

        public static bool AreElementsValidForCreateParts(Document document, ICollection<ElementId> elementIds)
        {
            return elementIds.All(id => IsValidForCreateParts(document, new LinkElementId(id)));
        }

        public static void CreateParts(Document document, ICollection<ElementId> elementIds)
        {
            if (!AreElementsValidForCreateParts(document, elementIds))
            {
                throw new Exceptions.ArgumentException("Some elements cannot be divided into parts.");
            }
            var maker = new PartMaker(document, elementIds);
            document.AddElement(maker);
            foreach (var id in elementIds)
            {
                var host = (HostObject)document.GetElement(id);
                var layers = ((HostObjAttributes)document.GetElement(host.GetTypeId())).GetCompoundStructure().LayerCount;
                for (var i = 0; i < layers; i++)
                {
                    document.AddElement(new Part(document, host, i, maker.Id));
                }
            }
        }

        public static PartMaker GetAssociatedPartMaker(Document document, ElementId elementId)
        {
            return document.AllElements().OfType<PartMaker>().FirstOrDefault(m => m.IsSourceElement(elementId));
        }

        /// <summary>
        /// The parts made from the element (a host or a part); with includeAllChildren also the parts divided from
        /// those, at every depth. Parts that were divided further are left out unless includePartsWithAssociatedParts.
        /// </summary>
        public static ICollection<ElementId> GetAssociatedParts(Document document, ElementId elementId, bool includePartsWithAssociatedParts, bool includeAllChildren)
        {
            var parts = document.AllElements().OfType<Part>().ToList();
            var found = parts.Where(p => p.GetSourceElementIds().Single().HostElementId == elementId).ToList();
            if (includeAllChildren)
            {
                for (var i = 0; i < found.Count; i++)
                {
                    found.AddRange(parts.Where(p => p.ParentPartId == found[i].Id && !found.Contains(p)));
                }
            }
            return found.Where(p => includePartsWithAssociatedParts || !p.IsDivided).Select(p => p.Id).ToList();
        }

        public static bool AreElementsValidForDivide(Document document, ICollection<ElementId> elementIds)
        {
            return elementIds.All(id => document.GetElement(id) is Part part && !part.IsDivided &&
                                        document.GetElement(part.SourceElementId) is Wall wall &&
                                        ((LocationCurve)wall.Location).Curve is Line);
        }

        /// <summary>
        /// Divides each part by the lines (and the levels among the intersecting references): a line cuts a piece of
        /// the part when it crosses it from edge to edge. Each piece becomes a new part; the divided parts stay as
        /// their parents.
        /// </summary>
        public static PartMaker DivideParts(Document document, ICollection<ElementId> elementIdsToDivide, ICollection<ElementId> intersectingReferenceIds,
            IList<Curve> curveArray, ElementId sketchPlaneId)
        {
            if (!AreElementsValidForDivide(document, elementIdsToDivide))
            {
                throw new Exceptions.ArgumentException("Only undivided parts of straight walls can be divided.");
            }
            var maker = new PartMaker(document, elementIdsToDivide, curveArray, sketchPlaneId);
            document.AddElement(maker);
            foreach (var id in elementIdsToDivide)
            {
                var part = (Part)document.GetElement(id);
                var wall = (Wall)document.GetElement(part.SourceElementId);
                var line = (Line)((LocationCurve)wall.Location).Curve;
                var cuts = new List<Tuple<UV, UV>>();
                foreach (var curve in curveArray)
                {
                    if (!(curve is Line cut))
                    {
                        throw new Exceptions.ArgumentException("The stand-in divides parts along straight lines only.");
                    }
                    cuts.Add(Tuple.Create(OnFace(line, cut.GetEndPoint(0)), OnFace(line, cut.GetEndPoint(1))));
                }
                var length = line.Length;
                foreach (var referenceId in intersectingReferenceIds ?? new List<ElementId>())
                {
                    if (!(document.GetElement(referenceId) is Level level))
                    {
                        throw new Exceptions.ArgumentException("The stand-in divides parts at levels only.");
                    }
                    cuts.Add(Tuple.Create(new UV(-1e6, level.Elevation), new UV(length + 1e6, level.Elevation)));
                }
                var pieces = new List<IList<UV>> { part.RegionOn(wall) };
                foreach (var cut in cuts)
                {
                    pieces = pieces.SelectMany(piece => Split(piece, cut.Item1, cut.Item2)).ToList();
                }
                foreach (var piece in pieces)
                {
                    document.AddElement(new Part(document, wall, part.LayerIndex, maker.Id, piece, part.Id));
                }
            }
            return maker;
        }

        /// <summary>A point as (distance along the wall's line from its start, elevation).</summary>
        private static UV OnFace(Line wallLine, XYZ point)
        {
            return new UV(point.Subtract(wallLine.GetEndPoint(0)).DotProduct(wallLine.Direction), point.Z);
        }

        /// <summary>Splits the convex polygon by the segment a-b when it crosses the polygon from edge to edge.</summary>
        private static IEnumerable<IList<UV>> Split(IList<UV> polygon, UV a, UV b)
        {
            var direction = b.Subtract(a);
            var length = direction.GetLength();
            if (length < 1e-9)
            {
                return new[] { polygon };
            }
            var unit = direction.Divide(length);
            double Side(UV p) => unit.CrossProduct(p.Subtract(a));
            var sides = polygon.Select(Side).ToList();
            if (sides.All(s => s > -1e-9) || sides.All(s => s < 1e-9))
            {
                return new[] { polygon };
            }
            // Where the line crosses the polygon's edges, measured along the segment.
            var crossings = new List<double>();
            for (var i = 0; i < polygon.Count; i++)
            {
                var j = (i + 1) % polygon.Count;
                if (Math.Abs(sides[i]) <= 1e-9)
                {
                    crossings.Add(polygon[i].Subtract(a).DotProduct(unit));
                }
                else if ((sides[i] > 1e-9 && sides[j] < -1e-9) || (sides[i] < -1e-9 && sides[j] > 1e-9))
                {
                    var t = sides[i] / (sides[i] - sides[j]);
                    var point = polygon[i].Add(polygon[j].Subtract(polygon[i]).Multiply(t));
                    crossings.Add(point.Subtract(a).DotProduct(unit));
                }
            }
            if (crossings.Count < 2 || crossings.Min() < -1e-6 || crossings.Max() > length + 1e-6)
            {
                return new[] { polygon };
            }
            return new[] { Clip(polygon, sides, 1), Clip(polygon, sides, -1) };
        }

        /// <summary>The part of the polygon on one side of the line (Sutherland-Hodgman for one edge).</summary>
        private static IList<UV> Clip(IList<UV> polygon, IList<double> sides, int sign)
        {
            var result = new List<UV>();
            for (var i = 0; i < polygon.Count; i++)
            {
                var j = (i + 1) % polygon.Count;
                var si = sign * sides[i];
                var sj = sign * sides[j];
                if (si >= -1e-9)
                {
                    result.Add(polygon[i]);
                }
                if ((si > 1e-9 && sj < -1e-9) || (si < -1e-9 && sj > 1e-9))
                {
                    var t = sides[i] / (sides[i] - sides[j]);
                    result.Add(polygon[i].Add(polygon[j].Subtract(polygon[i]).Multiply(t)));
                }
            }
            return result;
        }
    }
}
