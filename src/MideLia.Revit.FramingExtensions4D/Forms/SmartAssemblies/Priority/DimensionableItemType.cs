namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// The kinds of things an assembly view dimensions, in the order of the priority list.
    /// </summary>
    public enum DimensionableItemType
    {
        TotalDimenison,
        Openings,
        ClosedLoopHoles,
        CutHole,
        CutOpeningByDepth,
        CutOpeningNonStandart,
        HostedElements,
        HostedSteelElements,
        HostedMasses,
        Rebar
    }
}
