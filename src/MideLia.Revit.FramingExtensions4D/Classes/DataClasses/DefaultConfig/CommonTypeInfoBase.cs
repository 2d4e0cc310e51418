using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Frame;
using static MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The member type a framing setting places (family and type by name and UniqueId, with its
    /// size), how the member is turned, and the helpers that turn placed members about their own
    /// axis (through the cross-section rotation of structural framing).
    /// </summary>
    public class CommonTypeInfoBase
    {
        private const double Tolerance = 1e-9;

        public CommonTypeInfoBase()
        {
        }

        /// <summary>
        /// A copy of the type settings (type, size, turning) of the source.
        /// </summary>
        public CommonTypeInfoBase(CommonTypeInfoBase source)
        {
            CopyBaseFields(source, this);
        }

        public string GroupName { get; set; }

        public bool IsVisible { get; set; } = true;

        public string TypeUID { get; set; }

        public string TypeFamilyName { get; set; }

        public string TypeName { get; set; }

        /// <summary>
        /// Member width (b).
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Member depth (h).
        /// </summary>
        public double Depth { get; set; }

        /// <summary>
        /// Material class (an integer key) of the member types offered.
        /// </summary>
        public int MaterialClass { get; set; }

        public bool Rotate90 { get; set; }

        public bool Rotate180 { get; set; }

        [XmlIgnore]
        public Document Doc { get; set; }

        /// <summary>
        /// Set by UpdateTypeInfo: the type was found in the document.
        /// </summary>
        [XmlIgnore]
        public bool IsTypeFoundInCurrentProject { get; set; }

        /// <summary>
        /// Finds the type in the document, by UniqueId first, then by family and type name, and
        /// takes its current names and UniqueId.
        /// </summary>
        public void UpdateTypeInfo(Document doc)
        {
            Doc = doc;
            FamilySymbol symbol = null;
            if (doc != null && !string.IsNullOrWhiteSpace(TypeUID))
            {
                symbol = doc.GetElement(TypeUID) as FamilySymbol;
            }
            if (symbol == null && doc != null && !string.IsNullOrWhiteSpace(TypeName))
            {
                symbol = new FilteredElementCollector(doc)
                    .OfClass(typeof(FamilySymbol))
                    .Cast<FamilySymbol>()
                    .FirstOrDefault(x => x.Name == TypeName && x.FamilyName == TypeFamilyName);
            }
            IsTypeFoundInCurrentProject = symbol != null;
            if (symbol != null)
            {
                TypeUID = symbol.UniqueId;
                TypeName = symbol.Name;
                TypeFamilyName = symbol.FamilyName;
            }
        }

        /// <summary>
        /// Copies the values this class defines (type, size, turning) into the target.
        /// </summary>
        public void CopyBaseClassValuesToDerivedClass(CommonTypeInfoBase target)
        {
            CopyBaseFields(this, target);
        }

        public void CopyBaseClassValuesToDerivedClass<TFrom, TTo>(TTo target)
            where TFrom : CommonTypeInfoBase
            where TTo : CommonTypeInfoBase
        {
            CopyBaseFields(this, target);
        }

        /// <summary>
        /// Takes the values this class defines (type, size, turning) from the source.
        /// </summary>
        public void CopyCommonTypeInfoBaseFields(CommonTypeInfoBase source)
        {
            CopyBaseFields(source, this);
        }

        private static void CopyBaseFields(CommonTypeInfoBase source, CommonTypeInfoBase target)
        {
            if (source == null || target == null)
            {
                return;
            }
            foreach (PropertyInfo property in typeof(CommonTypeInfoBase).GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (property.CanRead && property.CanWrite)
                {
                    property.SetValue(target, property.GetValue(source, null), null);
                }
            }
        }

        /// <summary>
        /// Turns the member about its axis so it faces the direction (part of it across the
        /// axis). The frame's left-to-right setting reverses the direction, rotate180 once more.
        /// </summary>
        public static void RotateBeamRevit(CreateBeamSettings settings, FamilyInstance beam, XYZ direction, bool rotate180, XYZ axis = null)
        {
            if (beam == null || direction == null)
            {
                return;
            }
            XYZ target = direction;
            if (settings != null && settings.RotateFacingLeftToRight)
            {
                target = target.Negate();
            }
            if (rotate180)
            {
                target = target.Negate();
            }
            TurnFacingTo(beam, target, axis);
            SetZJustification(beam, settings);
        }

        /// <summary>
        /// Turns the member about its axis so it faces the direction as given.
        /// </summary>
        public static void RotateBeam(FamilyInstance beam, XYZ facing, CreateBeamSettings settings)
        {
            if (beam == null || facing == null)
            {
                return;
            }
            TurnFacingTo(beam, facing, null);
            SetZJustification(beam, settings);
        }

        /// <summary>
        /// Sets the cross-section rotation: 0 or 180 degrees after the frame's left-to-right setting
        /// and rotate180; added to the current rotation when asked.
        /// </summary>
        public static void RotateBeamByParameter(CreateBeamSettings settings, FamilyInstance beam, bool rotate180, bool addToCurrent = false)
        {
            double angle = (settings != null && settings.RotateFacingLeftToRight ? Math.PI : 0) + (rotate180 ? Math.PI : 0);
            SetSectionRotation(beam, addToCurrent ? GetSectionRotation(beam) + angle : angle);
        }

        /// <summary>
        /// Turns a member placed with this type by the type's Rotate90 and Rotate180: a member
        /// running up the frame (fv's bottom to top) faces the direction when Rotate90, else it
        /// faces out of the frame (up when at the top); any other member gets the section
        /// rotation by parameter, lying flat when Rotate90.
        /// </summary>
        public void RotateBeamByParameter(CreateBeamSettings settings, FrameVectorBase fv, FamilyInstance beam, XYZ direction, bool isTop)
        {
            XYZ axis = beam == null ? null : GetAxis(beam);
            if (axis == null)
            {
                return;
            }
            if (fv?.BottomToTop != null && axis.CrossProduct(fv.BottomToTop.Normalize()).GetLength() < 1e-6)
            {
                if (Rotate90)
                {
                    RotateBeamRevit(settings, beam, direction, Rotate180);
                }
                else
                {
                    RotateStudLikeElementToFaceOutsideOfFrame(beam, isTop, axis, fv, settings);
                }
            }
            else if (Rotate90)
            {
                RotateBeamByParameterToRotate90Possition(settings, beam, Rotate180);
            }
            else
            {
                RotateBeamByParameter(settings, beam, Rotate180);
            }
        }

        /// <summary>
        /// Sets the cross-section rotation to lie flat (90 degrees), turned further after the
        /// frame's left-to-right setting and rotate180. A custom element carries its own 90 degree
        /// turn, so it is only turned by 180 where asked.
        /// </summary>
        public static void RotateBeamByParameterToRotate90Possition(CreateBeamSettings settings, FamilyInstance beam, bool rotate180, bool isCustom = false)
        {
            double angle = (isCustom ? 0 : Math.PI / 2)
                           + (settings != null && settings.RotateFacingLeftToRight ? Math.PI : 0)
                           + (rotate180 ? Math.PI : 0);
            SetSectionRotation(beam, angle);
        }

        public static void RotateBeam180FromCurrentPosition(FamilyInstance beam)
        {
            SetSectionRotation(beam, GetSectionRotation(beam) + Math.PI);
        }

        /// <summary>
        /// Turns a member on the left or right side of an element after the frame's rule for right
        /// side members; returns whether the member ended up turned by 180 degrees.
        /// </summary>
        public static bool RotateByRightSideRotateType(TotalFrame frame, FamilyInstance beam, FrameSide side, bool rotate180)
        {
            if (beam == null)
            {
                return false;
            }
            RightSideRotateType rule = frame?.CommonWallFrameInfo?.ToolsSettings?.RightSideRotateType ?? RightSideRotateType.None;
            bool turned = rotate180;
            if (side == FrameSide.Right)
            {
                switch (rule)
                {
                    case RightSideRotateType.DoNotRotate:
                        return false;
                    case RightSideRotateType.Rotate:
                        turned = !rotate180;
                        break;
                    case RightSideRotateType.Flip:
                        if (beam.CanFlipFacing)
                        {
                            beam.flipFacing();
                        }
                        break;
                }
            }
            if (turned)
            {
                RotateBeam180FromCurrentPosition(beam);
            }
            return turned;
        }

        /// <summary>
        /// Turns a stud-like member so it faces out of the frame: up for a member at the top,
        /// down for one at the bottom (across the piece it lies along).
        /// </summary>
        public static void RotateStudLikeElementToFaceOutsideOfFrame(FamilyInstance beam, bool top, XYZ vectorOfPieceLine,
            FrameVectorBase fv, CreateBeamSettings settings)
        {
            if (beam == null || fv?.BottomToTop == null)
            {
                return;
            }
            XYZ outside = top ? fv.BottomToTop : fv.BottomToTop.Negate();
            TurnFacingTo(beam, outside, vectorOfPieceLine);
            SetZJustification(beam, settings);
        }

        private static void TurnFacingTo(FamilyInstance beam, XYZ target, XYZ axis)
        {
            XYZ beamAxis = axis ?? GetAxis(beam);
            XYZ facing = beam.FacingOrientation;
            if (beamAxis == null || facing == null)
            {
                return;
            }
            beamAxis = beamAxis.Normalize();
            XYZ from = Across(facing, beamAxis);
            XYZ to = Across(target, beamAxis);
            if (from == null || to == null)
            {
                return;
            }
            double angle = Math.Atan2(from.CrossProduct(to).DotProduct(beamAxis), from.DotProduct(to));
            if (Math.Abs(angle) < Tolerance)
            {
                return;
            }
            SetSectionRotation(beam, GetSectionRotation(beam) + angle);
        }

        private static XYZ Across(XYZ vector, XYZ axis)
        {
            XYZ across = vector - axis * vector.DotProduct(axis);
            return across.GetLength() < Tolerance ? null : across.Normalize();
        }

        private static XYZ GetAxis(FamilyInstance beam)
        {
            if (beam.Location is LocationCurve locationCurve && locationCurve.Curve != null)
            {
                Curve curve = locationCurve.Curve;
                return (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            }
            return null;
        }

        private static double GetSectionRotation(FamilyInstance beam)
        {
            Parameter parameter = beam?.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
            return parameter != null && parameter.HasValue ? parameter.AsDouble() : 0;
        }

        private static void SetSectionRotation(FamilyInstance beam, double angle)
        {
            Parameter parameter = beam?.get_Parameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE);
            if (parameter == null || parameter.IsReadOnly)
            {
                return;
            }
            double twoPi = 2 * Math.PI;
            double normalized = angle % twoPi;
            if (normalized < 0)
            {
                normalized += twoPi;
            }
            parameter.Set(normalized);
        }

        private static void SetZJustification(FamilyInstance beam, CreateBeamSettings settings)
        {
            if (settings == null)
            {
                return;
            }
            Parameter parameter = beam?.get_Parameter(BuiltInParameter.Z_JUSTIFICATION);
            if (parameter != null && !parameter.IsReadOnly)
            {
                parameter.Set((int)settings.ZJusztification);
            }
        }
    }
}
