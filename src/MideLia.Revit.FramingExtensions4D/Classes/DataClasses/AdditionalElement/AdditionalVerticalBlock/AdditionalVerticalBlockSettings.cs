using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// Settings of a block of studs the user adds (or a header split into such a block): the
    /// custom connection that defines the block's members and whether the block is placed against
    /// an element picked outside the frame.
    /// </summary>
    public class AdditionalVerticalBlockSettings
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();

        public bool SelectExternalElement { get; set; }
    }
}
