/*
 * Join state of one profile curve plus vertical planes through its original endpoints, recorded
 * before curves move.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    public class ProfileCurvesJoins
    {
        public bool IsThisAndNextConnected;
        public bool IsThisAndPreviousConnected;
        public Plane OriginalEndPointVerticalPlane;
        public Plane OriginalStartPointVerticalPlane;
    }
}
