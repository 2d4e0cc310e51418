using Autodesk.Revit.DB;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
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
            type.FoundInCurrentProject = true;
        }

        /// <summary>
        /// The same for every item type of a custom join.
        /// </summary>
        public static void SetType(CustomConnectionBase connection, FamilySymbol symbol, bool setSize)
        {
            if (connection?.Definition?.Items == null || symbol == null)
            {
                return;
            }
            foreach (var item in connection.Definition.Items.Where(x => x?.TypeDefinition != null))
            {
                SetType(item.TypeDefinition, symbol, setSize);
            }
        }

        /// <summary>
        /// The same for the custom join of a frame end join (a join without one changes nothing).
        /// </summary>
        public static void SetTypeConnection(RotatableConnectionBase connection, FamilySymbol symbol, bool setSize)
        {
            SetType(connection?.CustomConnection, symbol, setSize);
        }
    }
}
