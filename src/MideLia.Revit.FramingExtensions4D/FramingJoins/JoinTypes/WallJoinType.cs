namespace MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How a frame end meets the next wall: an L corner (external or internal), a T join, a V
    /// (mitered) join and its variants, or a free end and its variants.
    /// </summary>
    public enum WallJoinType
    {
        L,
        LI,
        T,
        V,
        VFE,
        VFI,
        VI,
        F,
        FTS,
        FTI,
        FLI,
        FLE,
        FE,
        FS
    }
}
