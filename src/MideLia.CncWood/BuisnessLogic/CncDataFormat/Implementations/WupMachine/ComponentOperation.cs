using System;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.UnitUtilities;

namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// One WUP machine operation of a layer. Positions (lx, ly, lz) are millimetres measured from
    /// the element's left, bottom and back bounding planes; R is a hole radius, tz the working
    /// depth and td the depth from the layer's own face towards the side that is trimmed, all in
    /// millimetres. Paths carry the machine's control code and the tool's tilt angle in degrees;
    /// arcs also carry a point on the arc (mx, my, mz) and their turning direction.
    /// </summary>
    public class ComponentOperation
    {
        public ComponentOperationType OperationType { get; set; }

        public double lx { get; set; }

        public double ly { get; set; }

        public double lz { get; set; }

        public double R { get; set; }

        public double tz { get; set; }

        public double td { get; set; }

        public int ControlCode { get; set; }

        public double TiltAngle { get; set; }

        public double mx { get; set; }

        public double my { get; set; }

        public double mz { get; set; }

        public WUPArcType ArcType { get; set; } = WUPArcType.Invalid;

        /// <summary>
        /// The reference that starts a contour: it names the command (saw or mill) the following
        /// path points are worked with.
        /// </summary>
        public static ComponentOperation CreateStartOperationRef(TrimmingOperationType commandCode)
        {
            return new ComponentOperation
            {
                OperationType = commandCode == TrimmingOperationType.PAF ? ComponentOperationType.PAFRef : ComponentOperationType.PSGRef
            };
        }

        /// <summary>
        /// The marker of a protected area: the contour before it must not be entered by the
        /// operations after it.
        /// </summary>
        public static ComponentOperation CreateProtectedAreaOperation()
        {
            return new ComponentOperation { OperationType = ComponentOperationType.PSF };
        }

        /// <summary>
        /// A path point: the point is taken onto the layer plane and measured from the bounding
        /// planes; depth and side depth are given in internal units, the tilt angle in degrees.
        /// </summary>
        public static ComponentOperation CalculatePPOperationForPoint(Document doc, BoundingPlanes bp, XYZ point, Plane layerPlane,
            double depth, double sideDepth, int controlCode, double tiltAngle)
        {
            var operation = new ComponentOperation
            {
                OperationType = ComponentOperationType.PP,
                ControlCode = controlCode,
                TiltAngle = tiltAngle,
                tz = ToMillimetres(depth, doc),
                td = ToMillimetres(sideDepth, doc)
            };
            SetPosition(operation, doc, bp, ProjectOnPlane(point, layerPlane));
            return operation;
        }

        /// <summary>
        /// An arc from the previous path point through middlePoint to the curve's end. With
        /// WUPArcType.Invalid the turning direction is taken from the arc's normal against the
        /// layer plane's normal.
        /// </summary>
        public static ComponentOperation CreateArcOperation(Document doc, BoundingPlanes bp, Curve curve, XYZ middlePoint, Plane layerPlane,
            double depth, double sideDepth, int controlCode, double tiltAngle, WUPArcType arcType)
        {
            var operation = new ComponentOperation
            {
                OperationType = ComponentOperationType.PA,
                ControlCode = controlCode,
                TiltAngle = tiltAngle,
                tz = ToMillimetres(depth, doc),
                td = ToMillimetres(sideDepth, doc),
                ArcType = arcType
            };
            SetPosition(operation, doc, bp, ProjectOnPlane(curve.GetEndPoint(1), layerPlane));

            var middle = Measure(doc, bp, ProjectOnPlane(middlePoint, layerPlane));
            operation.mx = middle.X;
            operation.my = middle.Y;
            operation.mz = middle.Z;

            if (operation.ArcType == WUPArcType.Invalid && curve is Arc arc && layerPlane != null)
            {
                operation.ArcType = arc.Normal.DotProduct(layerPlane.Normal) >= 0
                    ? WUPArcType.CounterClockwise
                    : WUPArcType.Clockwise;
            }

            return operation;
        }

        private static void SetPosition(ComponentOperation operation, Document doc, BoundingPlanes bp, XYZ point)
        {
            var position = Measure(doc, bp, point);
            operation.lx = position.X;
            operation.ly = position.Y;
            operation.lz = position.Z;
        }

        /// <summary>
        /// Distances of a point inside the bounding box from its left, bottom and back planes, in
        /// millimetres.
        /// </summary>
        private static XYZ Measure(Document doc, BoundingPlanes bp, XYZ point)
        {
            return new XYZ(
                ToMillimetres(DistanceToPlane(bp.Left, point), doc),
                ToMillimetres(DistanceToPlane(bp.Bottom, point), doc),
                ToMillimetres(DistanceToPlane(bp.Back, point), doc));
        }

        private static double DistanceToPlane(Plane plane, XYZ point)
        {
            return Math.Abs((point - plane.Origin).DotProduct(plane.Normal.Normalize()));
        }

        private static XYZ ProjectOnPlane(XYZ point, Plane plane)
        {
            if (plane == null)
            {
                return point;
            }

            var normal = plane.Normal.Normalize();
            return point - normal * (point - plane.Origin).DotProduct(normal);
        }

        private static double ToMillimetres(double value, Document doc)
        {
            return MyUnit.ConvertFromApiWithRounding(value, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, doc);
        }
    }
}
