/*
 * Classifies Revit elements and categories as openings that framing has to work around, and builds
 * the default configuration names for opening frames. Category membership is checked against one
 * list of built-in categories. Walls pass only as curtain walls. Generic model and equipment
 * instances pass only when both their width and height are nonzero. Configuration names join a
 * caller prefix to one of six fixed labels, picked by bearing type and opening type.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Settings
{
    public static class GlobalOpeningSettings
    {
        /// <summary>
        /// The getter builds a new list on every access. Callers may change the list they get
        /// without affecting anyone else, but each Any call below rebuilds it.
        /// </summary>
        public static List<BuiltInCategory> FramingOpeningCategories => new List<BuiltInCategory>
        {
            BuiltInCategory.OST_Doors,
            BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_GenericModel,
            BuiltInCategory.OST_SWallRectOpening,
            BuiltInCategory.OST_RoofOpening,
            BuiltInCategory.OST_ShaftOpening,
            BuiltInCategory.OST_FloorOpening,
            BuiltInCategory.OST_Walls, //curtain walls without framing
            BuiltInCategory.OST_ElectricalEquipment,
            BuiltInCategory.OST_SpecialityEquipment,
            BuiltInCategory.OST_MechanicalEquipment,
        };

        /// <summary>
        /// Returns false for a null element, a null category, or when any exception is thrown. A
        /// wall passes only through the curtain-wall check. Every other category passes on list
        /// membership alone.
        /// </summary>
        public static bool IsValidOpeningCategory(Element el)
        {
            try
            {
                if (el?.Category != null)
                {
                    // User-defined categories do not match any built-in value in the list, so they
                    // end up false.
                    var builtinCategory = (BuiltInCategory)el.Category.Id.IntegerValue;
                    if (builtinCategory == BuiltInCategory.OST_Walls)
                        return (el as HostObject).IsCurtainWall();
                    return FramingOpeningCategories.Any(x => x == builtinCategory);
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Only a category is given here, so walls count without the curtain-wall check. For
        /// example, OST_Walls gives true and OST_Doors gives false.
        /// </summary>
        public static bool IsNonDoorWindowOpening(BuiltInCategory bic)
        {
            return bic != BuiltInCategory.OST_Doors &&
                   bic != BuiltInCategory.OST_Windows &&
                   FramingOpeningCategories.Any(x => x == bic);
        }

        /// <summary>
        /// Only four of the listed categories are considered. The element must report both width
        /// and height as nonzero, compared with the IsDoublesEqual tolerance. Any exception gives
        /// false.
        /// </summary>
        public static bool IsGenericModelInsertWithHeightAndWidth(Element el)
        {
            try
            {
                var genericCategory = el.Category;
                if (genericCategory != null)
                {
                    if (el.IsElementOfCategory(BuiltInCategory.OST_GenericModel) ||
                        el.IsElementOfCategory(BuiltInCategory.OST_ElectricalEquipment) ||
                        el.IsElementOfCategory(BuiltInCategory.OST_SpecialityEquipment) ||
                        el.IsElementOfCategory(BuiltInCategory.OST_MechanicalEquipment))
                    {
                        // Both values start at zero. If GetWidthAndHeight leaves either one
                        // untouched, the element is rejected.
                        double width = 0;
                        double height = 0;
                        OpeningUtilities.GetWidthAndHeight(el as FamilyInstance, ref width, ref height);
                        return
                            !width.IsDoublesEqual(0) &&
                            !height.IsDoublesEqual(0);
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// These labels are appended after the caller's prefix in GetDefaultOpeningConfiguration.
        /// </summary>
        public static string BearingWindowFrame = "Window Bearing Framing";
        public static string BearingDoorFrame = "Door Bearing Framing";
        public static string BearingOpeningFrame = "Opening Bearing Framing";

        public static string NonBearingWindowFrame = "Window Non-bearing Framing";
        public static string NonBearingDoorFrame = "Door Non-bearing Framing";
        public static string NonBearingOpeningFrame = "Opening Non-bearing Framing";
        /// <summary>
        /// Any bearing type other than Bearing takes the non-bearing labels, and any opening type
        /// other than Window or Door takes the Opening label. For example, prefix "A " with Bearing
        /// and Door gives "A Door Bearing Framing". A null prefix yields the bare label.
        /// </summary>
        public static string GetDefaultOpeningConfiguration(MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.FrameConfigurationData confData, string Preffix)
        {
            if (confData.BearingTypeOf == Classes.DataClasses.DefaultConfig.BearingType.Bearing)
            {
                if (confData.OpeningType == MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.WallOpeningType.Window)
                    return Preffix + BearingWindowFrame;
                else if (confData.OpeningType == MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.WallOpeningType.Door)
                    return Preffix + BearingDoorFrame;
                else
                    return Preffix + BearingOpeningFrame;
            }

            if (confData.OpeningType == MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.WallOpeningType.Window)
                return Preffix + NonBearingWindowFrame;
            else if (confData.OpeningType == MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.WallOpeningType.Door)
                return Preffix + NonBearingDoorFrame;
            else
                return Preffix + NonBearingOpeningFrame;
        }
    }
}
