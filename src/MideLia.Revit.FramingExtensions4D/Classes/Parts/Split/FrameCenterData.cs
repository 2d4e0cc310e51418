/*
 * Holds the points that place a frame along a split: its center, start and end, plus the nearest
 * point found on each side of the center. Callers set the center and the two distances, then call
 * CalculateClosestToCenter to derive the two nearest points from them.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split
{
    public class FrameCenterData
    {
        private double distanceFromCenterToClosestOnLeft;
        private double distanceFromCenterToClosestOnRight;
        private XYZ closestToCenterOnLeft;
        private XYZ closestToCenterOnRight;

        public XYZ ClosestToCenterOnLeft
        {
            get { return closestToCenterOnLeft; }
            set { closestToCenterOnLeft = value; }
        }

        public XYZ ClosestToCenterOnRight
        {
            get { return closestToCenterOnRight; }
            set { closestToCenterOnRight = value; }
        }

        private XYZ centerOfSplitFramme;
        private XYZ endPoint;
        private XYZ startPoint;

        public XYZ CenterOfSplitFramme
        {
            get { return centerOfSplitFramme; }
            set { centerOfSplitFramme = value; }
        }

        public double DistanceFromCenterToClosestOnLeft
        {
            get { return distanceFromCenterToClosestOnLeft; }
            set { distanceFromCenterToClosestOnLeft = value; }
        }

        public double DistanceFromCenterToClosestOnRight
        {
            get { return distanceFromCenterToClosestOnRight; }
            set { distanceFromCenterToClosestOnRight = value; }
        }

        public XYZ EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; }
        }

        public XYZ StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        /// <summary>
        /// Steps back from the center along the reversed direction for the left point and forward
        /// along it for the right point. Example: center (0,0,0), direction (1,0,0), left distance
        /// 2 and right distance 3 give (-2,0,0) and (3,0,0). The offsets equal the distances only
        /// when direction has unit length.
        /// </summary>
        internal void CalculateClosestToCenter(XYZ direction)
        {
            try
            {
                ClosestToCenterOnLeft = centerOfSplitFramme + direction.Negate() * distanceFromCenterToClosestOnLeft;
                ClosestToCenterOnRight = centerOfSplitFramme + direction * distanceFromCenterToClosestOnRight;
            }
            catch
            {
            }
        }
    }
}
