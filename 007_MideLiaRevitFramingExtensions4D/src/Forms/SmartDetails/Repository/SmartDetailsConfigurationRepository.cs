using System.Linq;
using MideLia.Repository.Common;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Repository
{
    /// <summary>
    /// The saved Smart Details configurations, kept in the personal folder that
    /// ConfigurationPathConfig names. The folder's default configuration info names the one saved
    /// last, which the Smart Details button uses.
    /// </summary>
    public class SmartDetailsConfigurationRepository : GenericRepository<SmartDetailsConfiguration>
    {
        private SmartDetailsConfigurationRepository() : base(true)
        {
        }

        public static SmartDetailsConfigurationRepository GetRepository()
        {
            return new SmartDetailsConfigurationRepository();
        }

        public override string GetPath()
        {
            return ConfigurationPathConfig.GetSettings().PersonalPath;
        }

        /// <summary>
        /// The configuration last saved (the folder's default), else the first one read; null when
        /// none is saved.
        /// </summary>
        public SmartDetailsConfiguration GetSavedConfiguration()
        {
            return GetConfiguration(GetSavedConfigurationName()) ?? Configurations.FirstOrDefault()?.Item;
        }

        public string GetSavedConfigurationName()
        {
            return DefaultConfigurationInfo.Load(GetPath()).ConfigurationName;
        }

        /// <summary>
        /// Saves the configuration (as the window's OK, Save, Save As and Rename do) and makes it the
        /// folder's default, the one the Smart Details button uses.
        /// </summary>
        public override void Persist(SmartDetailsConfiguration configuration)
        {
            base.Persist(configuration);
            var info = DefaultConfigurationInfo.Load(GetPath());
            info.ConfigurationName = configuration.ConfigurationName;
            info.Persist();
        }
    }
}
