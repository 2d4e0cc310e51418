namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
    public static class TypeNameGeneratorFactory
    {
        public static ITypeNameGenerator Create()
        {
            // Returns the metric generator only for non-wood tools whose display unit is METRIC.
            // Every other case gets the imperial generator.
            if(!GLOBAL_STATE.IsWoodTool() && GLOBAL_PARAMETERS.DUT == Autodesk.Revit.DB.DisplayUnit.METRIC)
            {
                return new MetalMetricTypeNameGenerator();
            }
            return new MetalImperialTypeNameGenerator();
        }
    }
}
