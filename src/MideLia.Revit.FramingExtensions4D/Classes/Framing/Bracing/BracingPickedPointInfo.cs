/*
 * Holds what a brace pick resolved to: the picked framing segment, the closest intersecting
 * segment, their orientations and side vectors, kept XML-serializable. GetCornerBeams turns the
 * two segments into a vertical and a horizontal beam.
 */
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing
{


    public class BracingPickedPointInfo
    {
        public LineBeamAndSegmentUID ClosestIntersectingSegment { get; set; }

        public BracePickedType ClosestIntersectingSegmentType { get; set; } = BracePickedType.Horizontal;

        public MideLia.Revit.Extentions.Serialization.XYZ VerticalStudPickedToSideVector { get; set; }
        public MideLia.Revit.Extentions.Serialization.XYZ HorizontalPlatePickedToSideVector { get; set; }

        public LineBeamAndSegmentUID PickedSegment { get; set; }

        public BracePickedType PickedSegmentType { get; set; } = BracePickedType.Horizontal;

        public BracingPickedPointInfo(LineBeamAndSegmentUID pickedSegment)
        {
            PickedSegment = pickedSegment;
        }

        /// <summary>
        /// XmlIgnore keeps this Revit XYZ out of XML, so it is null after deserialization and must
        /// be recomputed.
        /// </summary>
        [XmlIgnore]
        public Autodesk.Revit.DB.XYZ IntersectionPoint { get; set; }

        /// <summary>
        /// XmlSerializer requires a public parameterless constructor to deserialize.
        /// </summary>
        public BracingPickedPointInfo()
        {

        }

        /// <summary>
        /// Any non-Horizontal picked type makes the picked segment beamV and the intersecting one
        /// beamH; otherwise roles swap. ClosestIntersectingSegment must be set, and a
        /// non-FamilyInstance element yields null through the as cast.
        /// </summary>
        public void GetCornerBeams(Document doc, out FamilyInstance beamV, out FamilyInstance beamH)
        {
            if (PickedSegmentType != BracePickedType.Horizontal)
            {
                beamV = CollectorUtils.GetElement(doc, PickedSegment.SegmentBeamUID) as FamilyInstance;
                beamH = CollectorUtils.GetElement(doc, ClosestIntersectingSegment.SegmentBeamUID) as FamilyInstance;
            }
            else
            {
                beamH = CollectorUtils.GetElement(doc, PickedSegment.SegmentBeamUID) as FamilyInstance;
                beamV = CollectorUtils.GetElement(doc, ClosestIntersectingSegment.SegmentBeamUID) as FamilyInstance;
            }
        }
    }
}
