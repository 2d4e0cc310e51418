namespace MideLia.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration
{
    /// <summary>
    /// The kind of host elements a rule (or an export) works on. The name is also the key of its
    /// display text ("hostType" + name) and goes into folder and file names of exports.
    /// </summary>
    public enum HostType
    {
        Wall,
        Floor,
        Roof,
        Ceiling
    }
}
