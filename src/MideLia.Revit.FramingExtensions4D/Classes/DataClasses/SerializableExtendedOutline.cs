/*
 * Groups a serializable outline curve with the points inside it and the identifier of the opening
 * it is built for. PointsInOutline starts as an empty list, while OutLine and OpeningUid start
 * null.
 */
using MideLia.Revit.Extentions.Serialization;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class SerializableExtendedOutline
    {
        public SerializableExtendedOutline()
        {}

        public SerializableCurve OutLine;
        public List<MideLia.Revit.Extentions.Serialization.XYZ> PointsInOutline = new List<MideLia.Revit.Extentions.Serialization.XYZ>();
        /// <summary>
        /// Идентификатор проеема, для которого создается расширенный контур
        /// </summary>
        public string OpeningUid;
    }
}
