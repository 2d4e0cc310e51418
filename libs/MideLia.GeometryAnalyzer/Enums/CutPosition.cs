namespace MideLia.GeometryAnalyzer.Enums
{
    /// <summary>
    /// The face of the member a cut is made from: the four long sides (Side1 is the reference
    /// side, then round the member), the two ends, the member's front and back as seen from
    /// the frame, and the front and back of a sheathing layer.
    /// </summary>
    public enum CutPosition
    {
        Side1,
        Side2,
        Side3,
        Side4,
        Start1,
        End1,
        MemberFront,
        MemberBack,
        OnLayerSheathingFront,
        OnLayerSheathingBack
    }
}
