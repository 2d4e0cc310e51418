using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    /// <summary>
    /// The plates of a frame edge (top plates, bottom plates, top cover, bottom pad): a custom
    /// join block whose items are the plate rows, with the plate placing settings.
    /// </summary>
    public class PlateSettings
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();

        public PlateBlockSettings Settings { get; set; } = new PlateBlockSettings();

        /// <summary>
        /// The type of the first plate row, as the older per-type settings describe it (a new
        /// object; null when the block has no typed row).
        /// </summary>
        public CommonTypeInfoBase GetFirstCommonTypeInfoBase()
        {
            CustomJoinItemWithType first = Block?.Definition?.Items?
                .FirstOrDefault(x => x?.TypeDefinition != null && x.JoinItemDefinition?.Count > 0)
                ?? Block?.Definition?.Items?.FirstOrDefault(x => x?.TypeDefinition != null);
            if (first == null)
            {
                return null;
            }
            return new CommonTypeInfoBase
            {
                TypeUID = first.TypeDefinition.TypeUID,
                TypeFamilyName = first.TypeDefinition.TypeFamilyName,
                TypeName = first.TypeDefinition.TypeName,
                Width = first.TypeDefinition.Width,
                Depth = first.TypeDefinition.Depth,
                Rotate90 = first.JoinItemDefinition?.Rotate90 ?? false,
                Rotate180 = first.JoinItemDefinition?.Rotate180 ?? first.TypeDefinition.Rotate180
            };
        }
    }
}
