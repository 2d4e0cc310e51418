// Stands in for the host's API (Autodesk.Revit.DB.Level): a named elevation.
namespace Autodesk.Revit.DB
{
    public class Level : Element
    {
        private Level(Document document, double elevation)
            : base(document, BuiltInCategory.OST_Levels)
        {
            AddParameter(BuiltInParameter.LEVEL_ELEV, "Elevation", ParameterType.Length, elevation);
        }

        public double Elevation
        {
            get => get_Parameter(BuiltInParameter.LEVEL_ELEV).AsDouble();
            set => get_Parameter(BuiltInParameter.LEVEL_ELEV).Set(value);
        }

        public static Level Create(Document document, double elevation)
        {
            var level = new Level(document, elevation);
            level.Name = "Level " + (document.GetElementsOfType(typeof(Level)).Count + 1);
            document.AddElement(level);
            return level;
        }
    }
}
