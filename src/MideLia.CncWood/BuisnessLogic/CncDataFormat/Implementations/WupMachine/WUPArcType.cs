namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// The turning direction of a WUP arc as seen against the layer plane's normal. Invalid means
    /// not given: the direction is then taken from the arc itself.
    /// </summary>
    public enum WUPArcType
    {
        Invalid,
        Clockwise,
        CounterClockwise
    }
}
