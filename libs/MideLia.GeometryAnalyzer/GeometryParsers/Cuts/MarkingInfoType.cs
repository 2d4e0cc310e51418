namespace MideLia.GeometryAnalyzer.GeometryParsers.Cuts
{
    /// <summary>What a marking shows: where another member meets this one, or where a sheathing layer detail lies on it.</summary>
    public enum MarkingInfoType
    {
        ConnectedMember,
        OnLayerSheathing
    }
}
