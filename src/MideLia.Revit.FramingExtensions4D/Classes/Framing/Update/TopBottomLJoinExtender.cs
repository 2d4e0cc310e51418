using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Lengthens the top or bottom plates of two frames meeting at an L corner so they lap over
    /// each other: a plate lengthened at the corner runs over the layer of the other frame.
    /// </summary>
    public class TopBottomLJoinExtender
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// Interlocks the rows: the current frame's plates of the even rows (0, 2, ...) run over
        /// the connecting frame, whose plates of those rows stop at the corner; in the odd rows it
        /// is the other way round.
        /// </summary>
        public void ExtendL(Document doc, List<Tuple<int, List<FamilyInstance>>> beamsCurrent, string endCurrent,
            string endConnecting, List<Tuple<int, List<FamilyInstance>>> beamsConnecting, TotalFrame frame, TotalFrame connectingFrame)
        {
            Extend(beamsCurrent, endCurrent, beamsConnecting, endConnecting, frame, connectingFrame, row => row % 2 == 0);
        }

        /// <summary>
        /// Without an interlocking corner the current frame's plates run over the connecting frame
        /// in every row and the connecting frame's plates stop at the corner.
        /// </summary>
        public void ExtendLFree(Document doc, List<Tuple<int, List<FamilyInstance>>> beamsCurrent, string endCurrent,
            string endConnecting, List<Tuple<int, List<FamilyInstance>>> beamsConnecting, TotalFrame frame, TotalFrame connectingFrame)
        {
            Extend(beamsCurrent, endCurrent, beamsConnecting, endConnecting, frame, connectingFrame, row => true);
        }

        private static void Extend(List<Tuple<int, List<FamilyInstance>>> beamsCurrent, string endCurrent,
            List<Tuple<int, List<FamilyInstance>>> beamsConnecting, string endConnecting,
            TotalFrame frame, TotalFrame connectingFrame, Func<int, bool> currentRunsOver)
        {
            double currentWidth = frame.LayerInfo.GetCurrentLayerWidth();
            double connectingWidth = connectingFrame.LayerInfo.GetCurrentLayerWidth();
            int rows = Math.Min(beamsCurrent.Count, beamsConnecting.Count);
            for (int row = 0; row < rows; row++)
            {
                var current = beamsCurrent[row].Item2;
                var connecting = beamsConnecting[row].Item2;
                double sin = GetSinBetween(current, connecting);
                if (sin < Tolerance)
                {
                    continue;
                }
                bool over = currentRunsOver(row);
                current.ForEach(x => FramingParameterUtils.SetParameterValue(x, endCurrent, over ? connectingWidth / sin : 0.0));
                connecting.ForEach(x => FramingParameterUtils.SetParameterValue(x, endConnecting, over ? 0.0 : currentWidth / sin));
            }
        }

        /// <summary>
        /// The sine of the angle between the first plates of the two rows (0 when a row is empty).
        /// </summary>
        internal static double GetSinBetween(List<FamilyInstance> first, List<FamilyInstance> second)
        {
            XYZ a = GetDirection(first.FirstOrDefault());
            XYZ b = GetDirection(second.FirstOrDefault());
            if (a == null || b == null)
            {
                return 0;
            }
            return a.CrossProduct(b).GetLength();
        }

        internal static XYZ GetDirection(FamilyInstance beam)
        {
            if (!(beam?.Location is LocationCurve location))
            {
                return null;
            }
            XYZ vector = location.Curve.GetEndPoint(1) - location.Curve.GetEndPoint(0);
            return vector.GetLength() < Tolerance ? null : vector.Normalize();
        }
    }
}
