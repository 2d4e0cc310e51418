using MideLia.Repository.Configuration.Interfaces;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs
{
    /// <summary>
    /// A configuration stored as an XML file in a repository (identity, name, whether it is one
    /// of the shipped configurations) that knows whether all the member types it names are in
    /// the current project.
    /// </summary>
    public interface IXmlConfigurationBase : IXmlConfiguration
    {
        /// <summary>
        /// All member types of the configuration were found in the project at the last check.
        /// </summary>
        bool IsValid { get; set; }
    }
}
