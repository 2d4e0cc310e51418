/*
 * Header layout kinds for openings, each bound to an XmlSerializer name through XmlEnum and to
 * display text through Description. XmlSerializer writes and reads the XmlEnum Name, not the
 * member name, so renaming a member keeps saved XML readable, while editing a Name or removing a
 * member makes existing files fail on that value. Declaration order fixes the numeric values,
 * which matter wherever a value is cast to or from an integer.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum OpeningHeaderType
    {
        /// <summary>
        /// The first three members take values 0, 1 and 2 by position, so L1Y0X0Y1Z is the default.
        /// </summary>
        [XmlEnum(Name = "L1Y0X")] [Description("1H0V0H1Z")] L1Y0X0Y1Z,
        [XmlEnum(Name = "L2Y0X")] [Description("2H0V0H1Z")] L2Y0X0Y1Z,
        [XmlEnum(Name = "L3Y0X")] [Description("3H0V0H1Z")] L3Y0X0Y1Z,
        /// <summary>
        /// The explicit 4 leaves value 3 unused; every later member counts up from here, so
        /// L1Y2XS2Y3Z is 5 and L2Y2XS2Y3Z is 6.
        /// </summary>
        [XmlEnum(Name = "L1Y2XS1Y")] [Description("1H2VS1H3Z")] L1Y2XS1Y3Z = 4,
        [XmlEnum(Name = "L1Y2XS2Y")] [Description("1H2VS2H3Z")] L1Y2XS2Y3Z,
        [XmlEnum(Name = "L2Y2XS2Y")] [Description("2H2VS2H3Z")] L2Y2XS2Y3Z,
        [XmlEnum(Name = "L1Y2XR1Y")] [Description("1H2VE1H3Z")] L1Y2XR1Y3Z,
        [XmlEnum(Name = "L1Y2XR2Y")] [Description("1H2VE2H3Z")] L1Y2XR2Y3Z,
        [XmlEnum(Name = "L2Y2XR1Y")] [Description("2H2VE1H3Z")] L2Y2XR1Y3Z,
        [XmlEnum(Name = "L2Y2XR2Y")] [Description("2H2VE2H3Z")] L2Y2XR2Y3Z,
        [XmlEnum(Name = "L1Y1XR1Y")] [Description("1H1VE1H3Z")] L1Y1XR1Y3Z,
        [XmlEnum(Name = "L1Y1XR2Y")] [Description("1H1VE2H3Z")] L1Y1XR2Y3Z,
        [XmlEnum(Name = "L2Y1XR1Y")] [Description("2H1VE1H3Z")] L2Y1XR1Y3Z,
        [XmlEnum(Name = "L1Y2XL1Y3Z")] [Description("1H2VI1H3Z")] L1Y2XL1Y3Z,
        [XmlEnum(Name = "L1Y2XL2Y3Z")] [Description("1H2VI2H3Z")] L1Y2XL2Y3Z,
        [XmlEnum(Name = "L2Y2XL1Y3Z")] [Description("2H2VI1H3Z")] L2Y2XL1Y3Z,
        [XmlEnum(Name = "L2Y2XL2Y3Z")] [Description("2H2VI2H3Z")] L2Y2XL2Y3Z,
        [XmlEnum(Name = "L1Y1XL1Y3Z")] [Description("1H1VI1H3Z")] L1Y1XL1Y3Z,
        [XmlEnum(Name = "L1Y1XL2Y3Z")] [Description("1H1VI2H3Z")] L1Y1XL2Y3Z,
        [XmlEnum(Name = "L2Y1XL1Y3Z")] [Description("2H1VI1H3Z")] L2Y1XL1Y3Z,
        [XmlEnum(Name = "L0Y2XS0Y0Z")] [Description("0H2VS0H1Z")] L0Y2XS0Y1Z,
        [XmlEnum(Name = "L0Y1XI0Y0Z")] [Description("0H1VI0H0Z")] L0Y1XL0Y0Z,
        [XmlEnum(Name = "L0Y1XE0Y0Z")] [Description("0H1VE0H0Z")] L0Y1XR0Y0Z,
        [XmlEnum(Name = "L0Y1XR0Y0Z")] [Description("1H1VE0H0Z")] L1Y1XR0Y0Z,
        [XmlEnum(Name = "L1Y1XI0Y0Z")] [Description("1H1VI0H0Z")] L1Y1XL0Y0Z,
        [XmlEnum(Name = "L0Y0X")] [Description("0H0V0H1Z")] L0Y0X0Y1Z,
        [XmlEnum(Name = "L0Y3XL0Y3Z")] [Description("0H3VI0H3Z")] L0Y3XL0Y3Z,
        [XmlEnum(Name = "L0Y2XS0Y")] [Description("0H2VS0H3Z")] L0Y2XS0Y3Z,
        [XmlEnum(Name = "L0Y3XS0Y")] [Description("0H3VS0H3Z")] L0Y3XS0Y3Z,
        [XmlEnum(Name = "L1Y2XC1Y")] [Description("1H2VC1H3Z")] L1Y2XC1Y3Z,
        [XmlEnum(Name = "L3XS1Y0X1Y")]  [Description("3VS1H0V2H3Z")] L3XSL1Y0X2Y3Z,
        [XmlEnum(Name = "L3XS1Y0X11Y")] [Description("3VS1H0V1H3Z")] L3XSL1Y0X1Y3Z,
        [XmlEnum(Name = "L3XS1Y0X0Y")] [Description("3VS1H0V0H3Z")] L3XSL1Y0X0Y3Z,
        /// <summary>
        /// The two Special members add a parenthesised note to their display text; each XmlEnum
        /// Name must stay unique, since XmlSerializer maps one name to one member.
        /// </summary>
        [XmlEnum(Name = "L0Y3XS0Y3ZSpecial")] [Description("0H3VS0H3Z (Fill in the gaps)")] L0Y3XS0Y3ZSpecial,
        [XmlEnum(Name = "L1Y3XS1Y")] [Description("1H3VS1H3Z (Fill in the gaps)")] L1Y3XS1Y3ZSpecial,
        [XmlEnum(Name = "L1Y2XC0Y")] [Description("1H2VC0H3Z")] L1Y2XC0Y3Z,
        [XmlEnum(Name = "L1Y2XS0Y")] [Description("1H2VS0H3Z")] L1Y2XS0Y3Z,
        [XmlEnum(Name = "L0Y2XL0Y3Z")] [Description("0H2VI0H3Z")] L0Y2XL0Y3Z,
        [XmlEnum(Name = "L0Y2XR0Y")] [Description("0H2VE0H3Z")] L0Y2XR0Y3Z,
        [XmlEnum(Name = "L0Y1XL0Y3Z")] [Description("0H1VI0H3Z")] L0Y1XL0Y3Z,
        [XmlEnum(Name = "L0Y1XR0Y")] [Description("0H1VE0H3Z")] L0Y1XR0Y3Z,
        [XmlEnum(Name = "L0Y3XR0Y")] [Description("0H3VE0H3Z")] L0Y3XR0Y3Z,
        [XmlEnum(Name = "L0Y4XL0Y3Z")] [Description("0H4VI0H3Z")] L0Y4XL0Y3Z,
        [XmlEnum(Name = "L0Y4XR0Y")] [Description("0H4VE0H3Z")] L0Y4XR0Y3Z,
        /// <summary>
        /// CustomHeaderType is last at value 45, so new layouts inserted above it shift its value,
        /// while members appended after it keep every existing value.
        /// </summary>
        [XmlEnum(Name = "CustomHeaderType")]
        [Description("-- Custom Header Type --")] CustomHeaderType
    }
}
