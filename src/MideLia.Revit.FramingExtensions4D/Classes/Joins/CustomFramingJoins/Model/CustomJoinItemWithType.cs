using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// A join item with the member type it is made of.
    /// </summary>
    public class CustomJoinItemWithType
    {
        public CustomJoinItemWithType()
        {
        }

        public CustomJoinItemWithType(CustomJoinItemWithType from)
        {
            if (from == null)
            {
                return;
            }
            JoinItemDefinition = from.JoinItemDefinition ?? new ItemInJoinVm();
            TypeDefinition = from.TypeDefinition;
        }

        public ItemInJoinVm JoinItemDefinition { get; set; } = new ItemInJoinVm();

        public SerializedTypeByDepth TypeDefinition { get; set; }

        /// <summary>
        /// How much of the join's width the item takes: its members side by side (their B, or
        /// their depth, the layer's when taken by layer, when turned by 90 degrees) plus the
        /// spacing before them.
        /// </summary>
        public double GetItemSideWidth(Document doc, double layerWidth)
        {
            ItemInJoinVm item = JoinItemDefinition;
            if (item == null || item.Count <= 0)
            {
                return 0;
            }
            FamilySymbol symbol = TypeDefinition?.UpdateTypeInfo(doc);
            double b = symbol != null ? FramingBeamUtils.GetB(symbol) : TypeDefinition?.Width ?? 0;
            double h = item.DepthByLayer && layerWidth > 0
                ? layerWidth
                : symbol != null ? FramingBeamUtils.GetH(symbol) : TypeDefinition?.Depth ?? 0;
            double memberWidth = item.Rotate90 ? h : b;
            return item.Spacing + item.Count * memberWidth;
        }
    }
}
