using MideLia.Repository.Repositories.Implementations;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The saved Smart Assemblies settings: one XML file a configuration, named after it, in the
    /// dimensioning configuration folder (where SettingsVMBase.Persist writes them).
    /// </summary>
    public class SmartAssembliesSettingsRepository : GenericRepository<SmartAssembliesSettingsVM>
    {
        public SmartAssembliesSettingsRepository() : base(true)
        {
        }

        public override string GetPath()
        {
            return GLOBAL_PARAMETERS.GetDimensioningConfigPath();
        }
    }
}
