using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes
{
    /// <summary>
    /// A gap a joining wall's layer makes in a layer of the framed host: its middle point and
    /// its width along the framed layer.
    /// </summary>
    public class LayerGap
    {
        public XYZ MidPoint { get; set; }

        public double Width { get; set; }
    }

    public static class LayerGapExtensions
    {
        /// <summary>
        /// One gap covering all the given gaps along the direction (the framed layer's left to
        /// right): from the lowest start to the highest end. Null when there is no gap.
        /// </summary>
        public static LayerGap CombineGaps(this List<LayerGap> gaps, XYZ direction)
        {
            var valid = gaps?.Where(x => x?.MidPoint != null).ToList();
            if (valid == null || valid.Count == 0)
            {
                return null;
            }
            if (valid.Count == 1 || direction == null || direction.IsZeroLength())
            {
                return new LayerGap { MidPoint = valid[0].MidPoint, Width = valid.Max(x => x.Width) };
            }
            XYZ along = direction.Normalize();
            double start = valid.Min(x => x.MidPoint.DotProduct(along) - x.Width / 2);
            double end = valid.Max(x => x.MidPoint.DotProduct(along) + x.Width / 2);
            XYZ first = valid[0].MidPoint;
            XYZ middle = first + along * ((start + end) / 2 - first.DotProduct(along));
            return new LayerGap { MidPoint = middle, Width = end - start };
        }
    }
}
