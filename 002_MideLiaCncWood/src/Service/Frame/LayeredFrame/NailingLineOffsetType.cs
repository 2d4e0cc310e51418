namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// The values of the sheathing nailing configuration that differ per sheathing layer: the
    /// nail length used for the extra sheathing layers instead of the nailing line length, and the
    /// depth the nailing starts at.
    /// </summary>
    public enum NailingLineOffsetType
    {
        HardNailLengthForExtraSheathing,
        NailStartDepthForExtraSheathing
    }
}
