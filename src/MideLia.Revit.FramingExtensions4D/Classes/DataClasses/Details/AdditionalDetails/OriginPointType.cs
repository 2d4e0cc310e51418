/*
 * Which point serves as origin: start, end, on-face variants, nearest to a picked point, or both.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public enum OriginPointType
    {
        StartPoint,
        EndPoint,
        StartPointOnFace,
        EndPointOnFace,
        StartEndPointCloserToPickedPoint,
        StartAndEndPoint
    }
}
