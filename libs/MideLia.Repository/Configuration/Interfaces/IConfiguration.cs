namespace MideLia.Repository.Configuration.Interfaces
{
    /// <summary>
    /// A stored configuration known by its name and its GUID.
    /// </summary>
    public interface IConfiguration
    {
        string GUID { get; set; }

        string ConfigurationName { get; set; }
    }
}
