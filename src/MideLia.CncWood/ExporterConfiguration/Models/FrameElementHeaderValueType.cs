namespace MideLia.CncWood.ExporterConfiguration.Models
{
    /// <summary>
    /// How the yes/no header values of a CNC file (PL, EL, HV, WIN) are written: as the number 0 or
    /// as the word false.
    /// </summary>
    public enum FrameElementHeaderValueType
    {
        ZeroNumber,
        FalseWord
    }
}
