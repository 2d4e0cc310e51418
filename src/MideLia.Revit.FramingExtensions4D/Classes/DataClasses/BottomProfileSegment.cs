/*
 * Describes one bottom profile segment. The parameterless constructor leaves every property unset.
 * The other constructor builds a ProfileCurve from the Revit curve and framing symbol, stores the
 * number and side, and gives the segment a new GUID string as its UID. Each call of that
 * constructor therefore yields a distinct UID, even for identical input.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Layers;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Frame;

using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// These register the list types of BottomLeftProfileSegment and BottomRightProfileSegment with
    /// the XML serializer, so it can write and read them where a BottomProfileSegment member is
    /// expected.
    /// </summary>
    [XmlInclude(typeof(List<BottomLeftProfileSegment>))]
    [XmlInclude(typeof(List<BottomRightProfileSegment>))]

    public class BottomProfileSegment : ProfileSegment
    {
        public BottomProfileSegment() { }

        public BottomProfileSegment(Curve curve, int number, FrameSide side, FamilySymbol framingSymbol)
        {
            ProfileCurve = new ProfileCurve(curve, framingSymbol);
            Number = number;
            Side = side;
            UID = Guid.NewGuid().ToString();
        }
    }
}
