using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Moving and turning existing framing members when a frame is updated, and keeping the
    /// number of member slots of a profile curve in step with its configuration.
    /// </summary>
    public static class UtilsWallPlus
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// Moves the member onto the curve and gives it the type (the slot in the manager that
        /// holds it takes the type too); joins at its ends are kept off when asked.
        /// </summary>
        public static void AssignLocationCurve(this Element element, Curve curve, FamilySymbol symbol,
            FramingBeamsManager framingBeamsManager, bool disallowJoins)
        {
            if (!(element is FamilyInstance beam) || curve == null)
            {
                return;
            }
            if (symbol != null && beam.Symbol?.Id != symbol.Id)
            {
                if (!symbol.IsActive)
                {
                    symbol.Activate();
                }
                beam.Symbol = symbol;
                framingBeamsManager?.Find(beam.UniqueId)?.SetSymbol(symbol);
            }
            if (beam.Location is LocationCurve locationCurve)
            {
                locationCurve.Curve = curve;
            }
            if (disallowJoins)
            {
                BeamCreator.DisallowJoins(beam);
            }
        }

        /// <summary>
        /// Makes the curve hold exactly count member slots: slots past the count are dropped and
        /// their members (with their split pieces) deleted; missing slots are added empty, with
        /// the curve's default type.
        /// </summary>
        public static void RemoveAddSegmentFramingBeams(ProfileCurve profileCurve, int count, Document doc)
        {
            if (profileCurve == null)
            {
                return;
            }
            if (profileCurve.FramingBeamsMngr == null)
            {
                profileCurve.FramingBeamsMngr = new FramingBeamsManager();
            }
            FramingBeamsManager manager = profileCurve.FramingBeamsMngr;
            if (manager.FramingBeams == null)
            {
                manager.FramingBeams = new List<FramingBeam>();
            }
            count = Math.Max(0, count);
            while (manager.FramingBeams.Count > count)
            {
                FramingBeam last = manager.FramingBeams[manager.FramingBeams.Count - 1];
                manager.FramingBeams.RemoveAt(manager.FramingBeams.Count - 1);
                List<ElementId> ids = last.GetBeamAndSplittedBeams(doc)
                    .Where(x => x != null && x.IsValidObject).Select(x => x.Id).ToList();
                if (ids.Any())
                {
                    doc.Delete(ids);
                }
            }
            while (manager.FramingBeams.Count < count)
            {
                manager.AddEmptyFramingBeam(doc);
            }
        }

        public static void RemoveAddSegmentFramingBeams(IProfileCurve segment, int count, Document doc)
        {
            RemoveAddSegmentFramingBeams(segment?.ProfileCurve, count, doc);
        }

        public static void RemoveAddSegmentFramingBeams(ProfileSegment segment, int count, Document doc)
        {
            RemoveAddSegmentFramingBeams(segment?.ProfileCurve, count, doc);
        }

        /// <summary>
        /// Turns the member's section about its axis so its Y side faces the direction (or the
        /// other way when the frame is drawn turned or the item asks for a half turn).
        /// </summary>
        public static void RotateBeamY(bool frameRotated180, XYZ referenceDirection, Element beam, bool rotate180, XYZ direction)
        {
            Curve curve = beam?.GetLocationCurveCurve();
            if (curve == null || direction == null)
            {
                return;
            }
            XYZ axis = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            XYZ reference = referenceDirection ?? GetDefaultSectionY(axis);
            XYZ wanted = direction - axis.Multiply(direction.DotProduct(axis));
            reference = reference - axis.Multiply(reference.DotProduct(axis));
            if (wanted.GetLength() < Tolerance || reference.GetLength() < Tolerance)
            {
                return;
            }
            wanted = wanted.Normalize();
            reference = reference.Normalize();
            double angle = Math.Atan2(reference.CrossProduct(wanted).DotProduct(axis), reference.DotProduct(wanted));
            bool turned = frameRotated180 ^ rotate180;
            if (turned)
            {
                angle += Math.PI;
            }
            angle = Math.Atan2(Math.Sin(angle), Math.Cos(angle));
            FramingParameterUtils.SetParameterValue(beam, BeamCreator.CROSS_SECTION_ROTATION, angle);
            BeamCreator.SetIsRotated180(beam, turned);
        }

        /// <summary>
        /// Brings a member's rotated flag in line with the section turn it was given in place (a
        /// flip), so the turn stays as the flip left it.
        /// </summary>
        public static void RefreshSteelElementRotate(FamilyInstance beam)
        {
            if (beam == null)
            {
                return;
            }
            BeamCreator.SetIsRotated180(beam, BeamCreator.Is180OrMinus180SectionRotation(beam));
        }

        /// <summary>
        /// The section's Y direction of an unturned member: level and square to its axis (for a
        /// vertical member, the X direction).
        /// </summary>
        private static XYZ GetDefaultSectionY(XYZ axis)
        {
            XYZ y = XYZ.BasisZ.CrossProduct(axis);
            return y.GetLength() < Tolerance ? XYZ.BasisX : y.Normalize();
        }
    }
}
