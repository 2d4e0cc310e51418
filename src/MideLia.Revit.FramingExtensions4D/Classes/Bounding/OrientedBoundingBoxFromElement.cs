/*
 * Builds an oriented box around a Revit framing family instance from its location curve, facing
 * direction, face offsets and section height. The constructor computes it once. GetBox,
 * IsIntersecting and Draw all read that cached box, which stays null if the calculation threw.
 */
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Bounding {
    public class OrientedBoundingBoxFromElement {
        private OrientedXYZBox _box;

        public FamilyInstance Element;

        public OrientedBoundingBoxFromElement(FamilyInstance element, bool isNotVerticalElement = false) {
            Element = element;
            _box = CalculateBox(element, isNotVerticalElement);
        }

        public OrientedXYZBox GetBox() {
            return _box;
        }

        /// <summary>
        /// The box is built from the location curve's start point, shifted along FacingOrientation
        /// by the closed-face offset and against it by the open-face offset, and from its end
        /// point, shifted each way along the side axis by half of h. For example, h = 0.5 puts the
        /// end points 0.25 on either side. Any exception returns null.
        /// </summary>
        public OrientedXYZBox CalculateBox(FamilyInstance element, bool isNotVerticalElement = false) {
            OrientedXYZBox result = null;
            try {
                var locationCurveStartPoint = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(element), 0);
                var locationCurveEndPoint = CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(element), 1);
                double faceOffsetClosed;
                double faceOffsetOpened;
                BeamOpenClosedFaceUtils.GetFaseSideOffset(element, out faceOffsetClosed, out faceOffsetOpened);

                var h = FramingBeamUtils.GetH(element);
                var location = LocationUtils.GetVectorOfElementLocationLine(element);
                // The cross product gives a side axis perpendicular to both the element's line
                // direction and its facing.
                var sideOffsetVector = location.CrossProduct(element.FacingOrientation);

                result = new OrientedXYZBox(
                    locationCurveStartPoint + element.FacingOrientation * faceOffsetClosed,
                    locationCurveStartPoint + element.FacingOrientation.Negate() * faceOffsetOpened,
                    locationCurveEndPoint + sideOffsetVector * h / 2,
                    locationCurveEndPoint + sideOffsetVector.Negate() * h / 2,
                    element.FacingOrientation, sideOffsetVector, isNotVerticalElement);
            }
            catch { }
            return result;
        }

        public bool IsIntersecting(Line line, FamilySymbol fs, XYZ desiredFacingOrienatation, bool includeIntersectionsOnEdge = true) {
            try {
                Line line1;
                Line line2;
                Line line3;
                Line line4;

                // Four lines derived from the candidate line, the symbol and the desired facing
                // are tested against the box together with the line itself. Any exception reports
                // no intersection.
                OrientedXyzBoxUtils.GetBeamLines(line, fs, desiredFacingOrienatation, out line1, out line2, out line3, out line4);

                return OrientedXyzBoxUtils.IsIntersectingBox(_box, line, line1, line2, line3, line4, includeIntersectionsOnEdge);
            }
            catch { }
            return false;
        }

        public void Draw(Document doc) {
            try {
                // If the box is null, the thrown NullReferenceException is swallowed, so nothing
                // is drawn.
                _box.DrawBox(doc);
            }
            catch { }
        }
    }
}
