namespace MideLia.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A configuration kept as an XML file in a repository folder. Predefined configurations are
    /// the ones the product ships or creates as defaults.
    /// </summary>
    public interface IXmlConfiguration : IConfiguration
    {
        bool IsPedefinedConfig { get; set; }
    }
}
