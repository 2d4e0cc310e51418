using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// Ties the saved Smart Assemblies settings to the tree window: each one is shown through its
    /// own SmartAssembliesTreeWindowVM; Save, Save As, Rename, Delete and OK work on the files of
    /// SmartAssembliesSettingsRepository.
    /// </summary>
    public class SmartAssembliesConfigManager : GenericConfigManager<SmartAssembliesSettingsVM, SmartAssembliesTreeWindowVM>
    {
        /// <summary>
        /// Name (and file name) of the settings made when none are saved yet.
        /// </summary>
        public const string DefaultSettingsName = "SmartAssembliesSettings";

        public SmartAssembliesConfigManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = DefaultSettingsName)
            : base(new SmartAssembliesSettingsRepository(), x => new SmartAssembliesTreeWindowVM(x), form, doc, activateConfiguration)
        {
        }

        protected override void OnNoConfigurationsFound(List<SmartAssembliesSettingsVM> configsFromRepository)
        {
            configsFromRepository.Add(new SmartAssembliesSettingsVM { GUID = Guid.NewGuid().ToString(), ConfigurationName = DefaultSettingsName });
        }
    }
}
