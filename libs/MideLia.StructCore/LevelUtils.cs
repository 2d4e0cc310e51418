using Autodesk.Revit.DB;

namespace MideLia.StructCore
{
    /// <summary>Levels elements stand on.</summary>
    public static class LevelUtils
    {
        /// <summary>
        /// The name of the element's (base) level: its own level, else the level parameter of a
        /// family instance. With useHostLevelWhenMissing an element without a level (e.g. an
        /// opening or detail hosted in a wall) takes its host's level. Null when none is found.
        /// </summary>
        public static string GetLevelName(Element element, bool useHostLevelWhenMissing)
        {
            var level = GetLevel(element);
            if (level == null && useHostLevelWhenMissing && element is FamilyInstance instance)
            {
                level = GetLevel(instance.Host);
            }
            return level?.Name;
        }

        private static Level GetLevel(Element element)
        {
            if (element == null)
            {
                return null;
            }

            var levelId = element.LevelId;
            if (levelId == null || levelId == ElementId.InvalidElementId)
            {
                levelId = element.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM)?.AsElementId();
            }
            return levelId == null || levelId == ElementId.InvalidElementId
                ? null
                : element.Document.GetElement(levelId) as Level;
        }
    }
}
