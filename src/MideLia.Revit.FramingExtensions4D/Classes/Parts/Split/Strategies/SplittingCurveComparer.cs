using MideLia.Geometry;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    using Autodesk.Revit.DB;
    using Geometry.Comparers;
    public class SplittingCurveComparer : IEqualityComparer<SplittingCurve>
    {
        /// <summary>
        /// Two splitting curves are equal when their split curves match within a tolerance of
        /// 0.0001. Tag and the other properties are ignored.
        /// </summary>
        public bool Equals(SplittingCurve x, SplittingCurve y)
        {
            return CurveUtils.IsCurvesEqual(x.SplitCurve, y.SplitCurve, 0.0001);
        }

        /// <summary>
        /// The hash is constant, so curves that are equal within the tolerance always share it,
        /// whatever the direction or small offsets of their endpoints.
        /// </summary>
        public int GetHashCode(SplittingCurve obj)
        {
            return 0;
        }

    }

    /// <summary>
    /// Comparer that compares two curves by the provided direction
    /// </summary>
    public class SplittingCurvesByDirectionComparer : IComparer<SplittingCurve>
    {
        private readonly CurveByDirectionComparer _innerComparer;

        public SplittingCurvesByDirectionComparer(XYZ direction)
        {
            _innerComparer = new CurveByDirectionComparer(direction,
                                                            false);
        }

        /// <summary>
        /// Null entries are passed on as null curves, and the inner comparer decides how they
        /// order.
        /// </summary>
        public int Compare(SplittingCurve x, SplittingCurve y)
        {
            return _innerComparer.Compare(x?.SplitCurve, y?.SplitCurve);
        }
    }
}
