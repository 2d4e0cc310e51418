using System;

namespace MideLia.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    /// <summary>
    /// A configuration kept in its own file by ConfigurationFileRepository: stored and looked up
    /// by Name, identified by ID.
    /// </summary>
    public interface IConfigurationFile
    {
        string Name { get; set; }

        Guid ID { get; set; }
    }
}
