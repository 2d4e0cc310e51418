/*
 * Lists the connection types that can drive a detail: none, virtual-intersection, plain,
 * own-nested and connection pairs, floor perimeter, several join kinds, element faces, start/end
 * connections, and a parallel below/above case. The first member, none, is 0 and so is the default
 * value. Most members carry a LocalizationKey with English caption text.
 */
using System.ComponentModel;
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum ConnectionType
    {
        [LocalizationKey("cNone", "--None--")]
        none,
        /// <summary>
        /// Vertical and Horizontal are the virtual-intersection variants. The plain "Top &amp;
        /// Bottom" and "Left &amp; Right" captions belong to the NoIntersection members at 3 and 4.
        /// </summary>
        [LocalizationKey("labelTopBottomVirtualIntersection", "Top & Bottom Virtual Intersection")]
        Vertical,
        [LocalizationKey("labelLeftRightVirtualIntersection", "Left & Right Virtual Intersection")]
        Horizontal,
        [LocalizationKey("labelTopBottom", "Top & Bottom")]
        VerticalNoIntersection,
        [LocalizationKey("labelLeftRight", "Left & Right")]
        HorizontalNoIntersection,
        [LocalizationKey("labelTopBottomOwnNestedConnections", "T & B Own Nested Connections")]
        VerticalOwnNestedConnections,
        [LocalizationKey("labelLeftRightOwnNestedConnections", "L & R Own Nested Connections")]
        HorizontalOwnNestedConnections ,
        [LocalizationKey("labelTopBottomConnections", "T & B Connections")]
        VerticalConnections,
        [LocalizationKey("labelLeftRightConnections", "L & R Connections")]
        HorizontalConnections ,
        [LocalizationKey("labelFloorPerimeter", "Floor Perimeter")]
        FloorPerimeter ,
        [LocalizationKey("labelWallJoins", "Wall Joins")]
        WallJoins,
        [LocalizationKey("labelPartJoins", "Part Joins")]
        PartJoins,
        [LocalizationKey("labelStructuralFramingJoins", "Structural Framing Joins")]
        StrFramingJoins,
        [LocalizationKey("labelColumnAndFramingJoins", "Column & Framing Joins")]
        StrColumnToStrFramingJoins,
        [LocalizationKey("labelTopAndBottomElementFaces", "Top & Bottom Element Faces")]
        TopAndBottomFaces,
        [LocalizationKey("labelStartAndEndConnections", "Start & End Connections")]
        StartEndConnections,
        /// <summary>
        /// This is the only member without a LocalizationKey; its caption comes from
        /// System.ComponentModel Description alone. Code that looks only for LocalizationKey
        /// attributes finds none on it.
        /// </summary>
        [Description("T & B Parallel")]
        VerticalParallelElementBelowAbove,
    }
}
