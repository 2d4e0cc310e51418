using System;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Kinds and shown names of the stud types.
    /// </summary>
    public static class StudTypeUtilities
    {
        /// <summary>
        /// Noggings placed upright between the horizontal members.
        /// </summary>
        public static bool IsVerticalNogging(this StudType studType)
        {
            return studType == StudType.VerticalNoggingStud
                   || studType == StudType.VerticalFreeNoggingStud;
        }

        /// <summary>
        /// The single upright nogging kind (not the free vertical noggings).
        /// </summary>
        public static bool IsVerticalNoggingSingle(this StudType studType)
        {
            return studType == StudType.VerticalNoggingStud;
        }

        /// <summary>
        /// Noggings (and blockings) placed lying between the studs.
        /// </summary>
        public static bool IsHorizontalNogging(this StudType studType)
        {
            return studType == StudType.NoggingStud
                   || studType == StudType.NoggingStud2
                   || studType == StudType.BlockStud;
        }

        /// <summary>
        /// The shown name of the stud type for the configuration type: the localized text
        /// "enumStudType" + the type name (a steel frame first tries the "Steel" variant, a tab tag
        /// a variant with the tag). Null when there is no text, so callers keep their own name.
        /// </summary>
        public static string GetEnumName(StudType studType, ConfigurationType ct, StructuralMaterialType mt, string tabTag)
        {
            var name = Enum.GetName(typeof(StudType), studType);
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            var key = "enumStudType" + name;
            if (!string.IsNullOrEmpty(tabTag))
            {
                var tagged = Translate(key + tabTag);
                if (tagged != null)
                {
                    return tagged;
                }
            }
            if (ct == ConfigurationType.Steel || mt == StructuralMaterialType.Steel)
            {
                var steel = Translate(key + "Steel");
                if (steel != null)
                {
                    return steel;
                }
            }
            return Translate(key);
        }

        /// <summary>
        /// The translation of the key, or null when there is none (the lookup then gives the key).
        /// </summary>
        private static string Translate(string key)
        {
            var text = FramingLocalizationUtils.GetString(key);
            return string.IsNullOrWhiteSpace(text) || text == key ? null : text;
        }
    }
}
