using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    /// <summary>
    /// Four planes square to a view that bound what is drawn in it: above, below, left and right,
    /// each facing outwards (its normal points away from the view's middle). A side without a
    /// bound has a null plane.
    /// </summary>
    public class ViewDimensionBoundary
    {
        public Plane TopPlane { get; set; }

        public Plane BottomPlane { get; set; }

        public Plane LeftPlane { get; set; }

        public Plane RightPlane { get; set; }

        /// <summary>
        /// The view's crop box edges moved outwards by offset, measured on the sheet in inches
        /// (so by offset / 12 * scale in the model). Null when the view has no crop box.
        /// </summary>
        public static ViewDimensionBoundary GetViewBoundaryPlanes(View view, double offset)
        {
            var box = view?.CropBox;
            if (box == null)
            {
                return null;
            }
            var modelOffset = ViewDimensionBoundaryUtils.PaperInchesToModel(view, offset);
            var min = box.Transform.OfPoint(box.Min);
            var max = box.Transform.OfPoint(box.Max);
            return ViewDimensionBoundaryUtils.CreateBoundary(view,
                System.Math.Min(min.DotProduct(view.RightDirection), max.DotProduct(view.RightDirection)) - modelOffset,
                System.Math.Max(min.DotProduct(view.RightDirection), max.DotProduct(view.RightDirection)) + modelOffset,
                System.Math.Min(min.DotProduct(view.UpDirection), max.DotProduct(view.UpDirection)) - modelOffset,
                System.Math.Max(min.DotProduct(view.UpDirection), max.DotProduct(view.UpDirection)) + modelOffset);
        }
    }
}
