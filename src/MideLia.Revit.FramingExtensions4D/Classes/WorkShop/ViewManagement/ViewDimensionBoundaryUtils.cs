using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    public static class ViewDimensionBoundaryUtils
    {
        /// <summary>
        /// Planes around the dimensions drawn in view, moved outwards by offset (sheet inches):
        /// the outermost dimension lines up, down, left and right. Null when the view has no
        /// dimensions.
        /// </summary>
        public static ViewDimensionBoundary GetViewDimensionsBoundary(Document doc, View view, double offset)
        {
            if (doc == null || view == null)
            {
                return null;
            }
            var points = new List<XYZ>();
            foreach (var dimension in new FilteredElementCollector(doc, view.Id).OfClass(typeof(Dimension)).Cast<Dimension>())
            {
                var curve = dimension.Curve;
                if (curve == null)
                {
                    continue;
                }
                if (curve.IsBound)
                {
                    points.Add(curve.GetEndPoint(0));
                    points.Add(curve.GetEndPoint(1));
                }
                else
                {
                    points.Add(dimension.Origin);
                }
            }
            if (!points.Any())
            {
                return null;
            }
            var modelOffset = PaperInchesToModel(view, offset);
            var u = points.Select(p => p.DotProduct(view.RightDirection)).ToList();
            var v = points.Select(p => p.DotProduct(view.UpDirection)).ToList();
            return CreateBoundary(view, u.Min() - modelOffset, u.Max() + modelOffset, v.Min() - modelOffset, v.Max() + modelOffset);
        }

        /// <summary>
        /// Model length of a length on the sheet given in inches, at the view's scale.
        /// </summary>
        public static double PaperInchesToModel(View view, double inches)
        {
            return inches / 12.0 * (view?.Scale ?? 1);
        }

        /// <summary>
        /// The boundary with its planes at the given positions along the view's right (u) and up
        /// (v) directions, in the plane of the view's origin.
        /// </summary>
        public static ViewDimensionBoundary CreateBoundary(View view, double minU, double maxU, double minV, double maxV)
        {
            var right = view.RightDirection;
            var up = view.UpDirection;
            var depth = view.Origin.DotProduct(view.ViewDirection);
            XYZ At(double uu, double vv) => right * uu + up * vv + view.ViewDirection * depth;
            var midU = (minU + maxU) / 2;
            var midV = (minV + maxV) / 2;
            return new ViewDimensionBoundary
            {
                TopPlane = Plane.CreateByNormalAndOrigin(up, At(midU, maxV)),
                BottomPlane = Plane.CreateByNormalAndOrigin(up.Negate(), At(midU, minV)),
                RightPlane = Plane.CreateByNormalAndOrigin(right, At(maxU, midV)),
                LeftPlane = Plane.CreateByNormalAndOrigin(right.Negate(), At(minU, midV))
            };
        }
    }
}
