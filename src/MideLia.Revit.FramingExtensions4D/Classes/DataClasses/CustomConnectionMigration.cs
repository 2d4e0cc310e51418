using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Builds custom connections from the older, type-per-member opening settings: each member
    /// type becomes one item of the connection, placed Count times at the spacing.
    /// </summary>
    public static class CustomConnectionMigration
    {
        /// <summary>
        /// One item of the type, placed count times.
        /// </summary>
        public static CustomJoinItemWithType CreateItem(SerializedTypeByDepth type, int count, double spacing, bool rotate180,
            bool depthByLayer)
        {
            var item = new CustomJoinItemWithType { TypeDefinition = type };
            item.JoinItemDefinition.Count = count;
            item.JoinItemDefinition.Spacing = spacing;
            item.JoinItemDefinition.Rotate180 = rotate180;
            item.JoinItemDefinition.DepthByLayer = depthByLayer;
            item.JoinItemDefinition.Position = JoinItemPossition.Standart;
            return item;
        }

        /// <summary>
        /// A connection with the single item.
        /// </summary>
        public static T CreateConnection<T>(string name, CustomJoinItemWithType item) where T : CustomConnectionBase, new()
        {
            var connection = new T();
            connection.Definition.ConfigurationName = name;
            if (item != null)
            {
                connection.Definition.Items.Add(item);
            }
            return connection;
        }
    }
}
