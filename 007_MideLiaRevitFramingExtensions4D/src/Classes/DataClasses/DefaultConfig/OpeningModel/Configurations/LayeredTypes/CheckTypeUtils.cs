using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// Writes a project type into a setting.
    /// </summary>
    public static class CheckTypeUtils
    {
        /// <summary>
        /// The setting takes the type's UniqueId and names, and with setSize its width (B) and
        /// depth (H). A null setting or type changes nothing.
        /// </summary>
        public static void SetType(CommonTypeInfoBase typeInfo, FamilySymbol symbol, bool setSize)
        {
            if (typeInfo == null || symbol == null)
            {
                return;
            }
            typeInfo.TypeUID = symbol.UniqueId;
            typeInfo.TypeFamilyName = symbol.FamilyName;
            typeInfo.TypeName = symbol.Name;
            if (setSize)
            {
                typeInfo.Width = FramingBeamUtils.GetB(symbol);
                typeInfo.Depth = FramingBeamUtils.GetH(symbol);
            }
            typeInfo.IsTypeFoundInCurrentProject = true;
        }

        /// <summary>
        /// The same for a layer type.
        /// </summary>
        public static void SetType(SerializedType type, FamilySymbol symbol, bool setSize)
        {
            if (type == null || symbol == null)
            {
                return;
            }
            type.TypeFamilyName = symbol.FamilyName;
            type.TypeName = symbol.Name;
            type.TypeUID = symbol.UniqueId;
            if (setSize)
            {
                type.Width = FramingBeamUtils.GetB(symbol);
                type.Depth = FramingBeamUtils.GetH(symbol);
            }
        }
    }
}
