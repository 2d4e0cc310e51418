namespace MideLia.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// The saved filter of the family types a configuration window offers. The configuration
    /// windows and view models take one and hand it on to where the type lists are filled; none
    /// of them reads or changes its content, so it carries none here.
    /// </summary>
    public class TypesFilter
    {
    }
}
