using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    /// <summary>
    /// Points a stored type reference at a type of the current project.
    /// </summary>
    public static class HipValleyTypeValidation
    {
        /// <summary>
        /// Finds the stored type among the available ones, by UniqueId and else by family and
        /// type name, and sets the reference to it (names and id); FoundInCurrentProject tells
        /// whether it was found. "-1" (no type) and empty references are left as they are.
        /// </summary>
        public static FamilySymbol FindAndSetType(SerializedType type, List<FamilySymbol> availableTypes)
        {
            if (type == null || string.IsNullOrEmpty(type.TypeUID) || type.TypeUID == "-1")
            {
                return null;
            }
            var found = availableTypes.FirstOrDefault(x => x.UniqueId == type.TypeUID)
                        ?? availableTypes.FirstOrDefault(x => x.FamilyName == type.TypeFamilyName && x.Name == type.TypeName);
            type.FoundInCurrentProject = found != null;
            if (found != null)
            {
                type.TypeFamilyName = found.FamilyName;
                type.TypeName = found.Name;
                type.TypeUID = found.UniqueId;
            }
            return found;
        }
    }
}
