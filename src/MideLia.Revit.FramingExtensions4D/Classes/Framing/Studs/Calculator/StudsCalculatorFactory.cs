namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    /// <summary>
    /// Makes the calculator that lays out a frame's studs.
    /// </summary>
    public static class StudsCalculatorFactory
    {
        public static IStudsCalculator Create(WallFramingManager frameManager)
        {
            return new StudsCalculator(frameManager);
        }
    }
}
