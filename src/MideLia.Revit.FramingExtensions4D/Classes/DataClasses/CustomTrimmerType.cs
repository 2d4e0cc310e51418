using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The custom trimmers of an opening, left and right. When they are symmetrical the right
    /// side is a copy of the left one.
    /// </summary>
    public class CustomTrimmerType
    {
        public CustomTrimmerType()
        {
        }

        /// <summary>
        /// The custom trimmers made from the older trimmer layers: each layer becomes one item
        /// (its type placed StudCount times, running as the layer's trimmer position), the same
        /// on both sides.
        /// </summary>
        public CustomTrimmerType(TrimmerLayeredTypes<SerializedTrimmerItem> layers, bool isPreassembled)
        {
            IsPreassembled = isPreassembled;
            CustomTypeLeft = CreateFromLayers(layers);
            CustomTypeRight = CreateFromLayers(layers);
            IsSymetrical = true;
        }

        /// <summary>
        /// The trimmers are put together before they are placed.
        /// </summary>
        public bool IsPreassembled { get; set; }

        public CustomTrimmerConnection CustomTypeLeft { get; set; } = new CustomTrimmerConnection();

        public CustomTrimmerConnection CustomTypeRight { get; set; } = new CustomTrimmerConnection();

        public bool IsSymetrical { get; set; } = true;

        /// <summary>
        /// The connection of the side (Right only when not symmetrical).
        /// </summary>
        public CustomTrimmerConnection GetSide(bool left)
        {
            return left || IsSymetrical ? CustomTypeLeft : CustomTypeRight;
        }

        private static CustomTrimmerConnection CreateFromLayers(TrimmerLayeredTypes<SerializedTrimmerItem> layers)
        {
            var connection = CustomConnectionMigration.CreateConnection<CustomTrimmerConnection>("Trimmer", null);
            if (layers?.Types == null)
            {
                return connection;
            }
            foreach (var layer in layers.Types)
            {
                if (layer == null)
                {
                    continue;
                }
                var item = CustomConnectionMigration.CreateItem(new SerializedTypeByDepth(layer), layer.StudCount, 0,
                    layer.Rotate180, layer.IsDepthDefinedByExternalSources);
                item.JoinItemDefinition.TrimmerData.TrimmerType = layer.TrimmerPosition;
                connection.Definition.Items.Add(item);
            }
            return connection;
        }

        /// <summary>
        /// Makes the right side an own copy of the left one.
        /// </summary>
        public void CopyLeftToRight()
        {
            CustomTypeRight = CustomTypeLeft?.CloneXML<CustomTrimmerConnection>();
        }
    }
}
