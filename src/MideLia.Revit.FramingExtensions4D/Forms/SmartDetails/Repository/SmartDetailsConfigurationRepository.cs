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
        /// Saves the configuration (as the window's OK, Save, Save As and Rename do) and makes it the
        /// folder's default, the one the Smart Details button uses.
        /// </summary>
        public override void Persist(SmartDetailsConfiguration configuration)
        {
            base.Persist(configuration);
            MakeDefault(configuration);
        }
    }
}
