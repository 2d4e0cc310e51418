using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The outline of an opening made from a profile rather than from an element: the box around
    /// it, the points of its contour, and the id of the opening (profile) it was made for.
    /// SerializableExtendedOutline is its stored form.
    /// </summary>
    public class ExtendedOutline
    {
        public ExtendedOutline(Outline outLine)
        {
            OutLine = outLine;
        }

        public Outline OutLine { get; }

        public List<XYZ> PointsInOutline { get; } = new List<XYZ>();

        /// <summary>Id of the opening the outline was made for.</summary>
        public string OpeningUid { get; private set; }

        public void SetProfileUid(string uid)
        {
            OpeningUid = uid;
        }

        /// <summary>
        /// The extent of the opening along the two directions: over the contour points, or over
        /// the box corners when there are none. The values are left as they are when neither
        /// holds a point.
        /// </summary>
        public void GetWidthAndHeight(ref double width, ref double height, XYZ bottomToTop, XYZ leftToRight)
        {
            List<XYZ> points = PointsInOutline.Where(x => x != null).ToList();
            if (points.Count == 0 && OutLine != null)
            {
                points.Add(OutLine.MinimumPoint);
                points.Add(OutLine.MaximumPoint);
            }
            if (points.Count == 0)
            {
                return;
            }
            XYZ up = bottomToTop.Normalize();
            XYZ right = leftToRight.Normalize();
            height = points.Max(x => x.DotProduct(up)) - points.Min(x => x.DotProduct(up));
            width = points.Max(x => x.DotProduct(right)) - points.Min(x => x.DotProduct(right));
        }
    }
}
