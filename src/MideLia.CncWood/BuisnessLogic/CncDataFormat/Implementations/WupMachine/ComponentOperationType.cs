namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// The WUP machine operations a layer is worked with. PP is a point of a tool path and PA an
    /// arc to its next point; MP and KB drill a round hole; PSG (saw) and PAF (mill) start a
    /// contour, PSGRef and PAFRef are the references naming which of the two the next path uses;
    /// PSF marks a protected area the tool must not enter.
    /// </summary>
    public enum ComponentOperationType
    {
        PP,
        PA,
        MP,
        KB,
        PSG,
        PSGRef,
        PAF,
        PAFRef,
        PSF
    }
}
