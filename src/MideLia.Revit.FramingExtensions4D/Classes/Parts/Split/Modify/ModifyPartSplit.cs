/*
 * Lets the user pick one part of a framed host, choose and edit the splitting configuration for
 * its layer, and re-split the part with it. PromptToModifyPartSplit gets the part from
 * GetPartToModify, finds the host layer entry that lists the part, and asks
 * PickPartOrSheathingConfiguration for settings. The chosen settings are installed in the
 * inherited SheathingConfigRepository as a constant repository before ResetAndSplitSelectedPart
 * runs, so the split reads them for any layer. The configuration comes first from split data
 * persisted on the part's most parent part, otherwise from the stored configuration repositories,
 * and is then shown in an edit dialog.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.Rules.ElementRules;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using System.Linq;
using System.Text;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.ElementUtils.PartUtilities;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using MideLia.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Parts;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.FramingExtensions4D.Classes.Assemblies;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.ElementUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI.Selection;
    using Selection.Filters;

    public class ModifyPartSplit : PartSplitter
    {
        private readonly UIDocument _uiDoc;
        private readonly ISelectionFilter _selectionFilter;

        public ModifyPartSplit(UIDocument uiDoc) : base(uiDoc.Document)
        {
            _uiDoc = uiDoc;
            // The same filter limits both the preselection read and the interactive pick to parts
            // accepted by PartInHostObjectFilter.
            _selectionFilter = new PartInHostObjectFilter();
        }

        /// <summary>
        /// Returns Succeeded once a part is re-split, and Cancelled when the configuration step
        /// yields nothing or no part is picked. If the part is in no listed layer, or the split
        /// does not succeed, the selection is cleared and the user is asked for another part, so
        /// the loop ends only on success, on a cancelled configuration, or on an empty pick.
        /// </summary>
        public Result PromptToModifyPartSplit()
        {
            var partToModify = GetPartToModify();

            while (partToModify != null)
            {
                var framingHost = new FramingHost(partToModify.GetPartsHost());

                var allPanelingParts = AssemblyPartsByConfigUtilities.GetSheathingPartsWithLinkInfo(
                    framingHost,
                    true);

                // Matches by element id, so only a layer entry that actually lists this part is
                // used; Find returns the first such entry.
                var layerWithLayerLinkInfoAndParts = allPanelingParts.Find(
                    x => x.Parts.Any(p => p.Id == partToModify.Id));

                if (layerWithLayerLinkInfoAndParts != null)
                {
                    var modifiedPartOrSheathingSettings =
                        PickPartOrSheathingConfiguration(layerWithLayerLinkInfoAndParts, partToModify);

                    if (modifiedPartOrSheathingSettings != null)
                    {
                        // Installed before the split so the inherited split code reads the chosen
                        // settings through the repository whatever layer it asks about.
                        SheathingConfigRepository =
                            new DummyPartOrSheathingRepository(modifiedPartOrSheathingSettings);

                        // A result other than Succeeded falls through to the retry below instead
                        // of ending the command.
                        if (ResetAndSplitSelectedPart(partToModify, _uiDoc.Document) == Result.Succeeded)
                        {
                            return Result.Succeeded;
                        }
                    }
                    else
                    {
                        return Result.Cancelled;
                    }
                }

                //retry
                partToModify = GetPartToModify(true);
            }//while 
            // Reached only when GetPartToModify returns null, that is, when no part was picked.
            return Result.Cancelled;

        }

        /// <summary>
        /// Takes the paneling path when the layer has a sheathing configuration assigned but its
        /// layer type is not a sheathing type; every other layer takes the sheathing path. Both
        /// paths get the layer's stored configuration name and GUID as a fallback lookup key.
        /// </summary>
        private PartOrSheathingConfiguration PickPartOrSheathingConfiguration(
            LayerWithLayerLinkInfoAndParts layerWithLayerLinkInfoAndParts,
            Part partToModify)
        {
            var isPanleling = layerWithLayerLinkInfoAndParts.LayerWithLinkInfo.LayerWithLinkInfo.HasSheathingConfigAssigned() && !layerWithLayerLinkInfoAndParts.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType.IsSheathing();
            var configurationName = layerWithLayerLinkInfoAndParts.LayerWithLinkInfo.LayerWithLinkInfo.SheathingConfigurationName;
            var configurationGuid = layerWithLayerLinkInfoAndParts.LayerWithLinkInfo.LayerWithLinkInfo.SheathingConfigurationGUID;

            PartOrSheathingConfiguration result = null;

            if (isPanleling)
            {
                result = PickConfigPaneling(
                    configurationName,
                    configurationGuid,
                    layerWithLayerLinkInfoAndParts.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType,
                    partToModify);
            }
            else
            {
                result = PickConfigSheathing(configurationName, configurationGuid,
                    layerWithLayerLinkInfoAndParts.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType,
                    partToModify);
            }

            return result;
        }

        /// <summary>
        /// Returns an edited paneling configuration or null. Lookup order: persisted split data on
        /// the most parent part; otherwise the paneling repository entry matching the applied split
        /// configuration by name or GUID; then one matching the layer's name or GUID; then the
        /// first entry. Null comes back when nothing is found, the dialog is not accepted, or
        /// anything throws, and the caller treats null as cancel.
        /// </summary>
        private PartOrSheathingConfiguration PickConfigPaneling(string configurationName, string configurationGuid, FrameLayerType framingLayerType, Part partToModify)
        {
            try
            {
                var result = GetPersistedConfigurationOrPickAnyFromDisk(partToModify);

                if(result == null)
                {
                    PartConfigurationVM loadedConfig = null;

                    var repo = PartConfigurationVmRepository.GetRepository();

                    var appliedSplitInfo = new PartSplitInfoProvider().Provide(partToModify.GetPartsMostParentPart());
                    // When no split info or applied configuration is stored on the part, this step
                    // is skipped and the layer's own name and GUID are tried next.
                    if (appliedSplitInfo?.AppliedSplitConfiguration != null)
                    {
                        loadedConfig = repo.Configurations.FirstOrDefault(
                                   x => x.Item.ConfigurationName == appliedSplitInfo.AppliedSplitConfiguration.ConfigurationName ||
                                        x.Item.GUID == appliedSplitInfo.AppliedSplitConfiguration.GUID)?.Item;
                    }

                    if (loadedConfig == null)
                    {
                        loadedConfig = repo.Configurations.FirstOrDefault(
                               x => x.Item.ConfigurationName == configurationName ||
                                    x.Item.GUID == configurationGuid)?.Item;
                    }

                    if (loadedConfig == null)
                    {
                        loadedConfig = repo.Configurations.FirstOrDefault()?.Item;
                    }

                    
                    if (loadedConfig != null)
                    {
                        result = new PartOrSheathingConfiguration(null, loadedConfig, framingLayerType);
                    }
                }

                
                if (result !=null)
                {
                    // Installed before the dialog opens; if the dialog is not accepted the method
                    // still returns null, but this repository stays installed.
                    SheathingConfigRepository = new DummyPartOrSheathingRepository(result);

                    // The dialog edits a single-item repository seeded with the current paneling
                    // configuration; GetItem afterwards returns the item as left by the dialog.
                    var repository = new ModifySingePartConfigurationVmRepository(result.PanelingConfiguration, GLOBAL_PARAMETERS.GetSplitPartsConfigPath());


                    var selectionResult = TMainWindow2SPartConfigurationShower.ShowForm(
                           new UIApplication(_uiDoc.Application.Application), repository);

                    // Only a result equal to true counts as acceptance; any other result falls
                    // through to return null.
                    if (selectionResult == true)
                    {
                        result.PanelingConfiguration = repository.GetItem();
                        // Runs after the edited paneling configuration is assigned so the derived
                        // division profile type follows the new settings.
                        result.UpdateDivisionProfileType();

                        return result;
                    }
                }


            }
            catch { }


            return null;
        }
        /// <summary>
        /// Mirrors PickConfigPaneling for sheathing: same lookup order and dialog flow, but it
        /// searches the sheathing settings repository, fills the sheathing slot, and opens the
        /// sheathing dialog with the sheathing settings path.
        /// </summary>
        private PartOrSheathingConfiguration PickConfigSheathing(string configurationName, string configurationGuid, FrameLayerType framingLayerType, Part partToModify)
        {
            try
            {
                var result = GetPersistedConfigurationOrPickAnyFromDisk(partToModify);

                if (result == null)
                {
                    SheathingConfigurationVM loadedConfig = null;

                    var repo = SheathingSettingsConfigurationRepository.GetRepository();

                    var appliedSplitInfo = new PartSplitInfoProvider().Provide(partToModify.GetPartsMostParentPart());
                    if (appliedSplitInfo?.AppliedSplitConfiguration != null)
                    {
                        loadedConfig = repo.Configurations.FirstOrDefault(
                                   x => x.Item.ConfigurationName == appliedSplitInfo.AppliedSplitConfiguration.ConfigurationName ||
                                        x.Item.GUID == appliedSplitInfo.AppliedSplitConfiguration.GUID)?.Item;
                    }

                    if (loadedConfig == null)
                    {
                        loadedConfig = repo.Configurations.FirstOrDefault(
                               x => x.Item.ConfigurationName == configurationName ||
                                    x.Item.GUID == configurationGuid)?.Item;
                    }

                    if (loadedConfig == null)
                    {
                        loadedConfig = repo.Configurations.FirstOrDefault()?.Item;
                    }



                    if (loadedConfig != null)
                    {
                        result = new PartOrSheathingConfiguration(loadedConfig, null, framingLayerType);
                    }
                }
                
                if (result != null)
                {
                    SheathingConfigRepository = new DummyPartOrSheathingRepository(result);

                    var repository = new ModifySingeSheathingConfigurationVmRepository(result.SheathingConfiguration, GLOBAL_PARAMETERS.GetSplitSheathingPartsConfigPath());


                    var selectionResult = TMainWindow2SheathingConfigurationShower.ShowForm(
                           new UIApplication(_uiDoc.Application.Application), repository);

                    if (selectionResult == true)
                    {
                        result.SheathingConfiguration = repository.GetItem();
                        result.UpdateDivisionProfileType();

                        return result;
                    }
                }


            }
            catch { }


            return null;
        }

        /// <summary>
        /// Reads the split info persisted on the part's most parent part and returns its stored
        /// configuration, or null when no info or no configuration is stored. Before returning, it
        /// passes the stored sheathing configuration to OnDeserializedFillNeededData so the
        /// read-back data is completed for the dialogs.
        /// </summary>
        private static PartOrSheathingConfiguration GetPersistedConfigurationOrPickAnyFromDisk(Part partToModify)
        {
            var appliedSplitInfo = new PartSplitInfoProvider().Provide(partToModify.GetPartsMostParentPart());
            var result = appliedSplitInfo?.Configuration;

            if (result?.SheathingConfiguration != null)
            {
                ModifySingeSheathingConfigurationVmRepository.OnDeserializedFillNeededData(
                    result.SheathingConfiguration);
            }

            if (result?.PanelingConfiguration != null)
            {
                ModifySingeSheathingConfigurationVmRepository.OnDeserializedFillNeededData(
                    result.SheathingConfiguration);
            }

            return result;
        }

        /// <summary>
        /// Returns exactly one part or null. A single preselected part that passes the filter is
        /// used directly; with none, or with several (the selection is then cleared), the user is
        /// prompted to pick one. clearSelection forces the prompt by dropping any current
        /// selection, which is how the retry avoids reusing the part that just failed.
        /// </summary>
        private Part GetPartToModify(bool clearSelection = false)
        {
            Part pickedPart = null;

            if (clearSelection)
            {
                _uiDoc.ClearSelection();
            }

            var selectedParts = _uiDoc.GetElementsFromSelection(_selectionFilter).
                                       Cast<Part>().ToList();

            
            //more than one part is selected
            if(selectedParts.Count > 1)
            {
                _uiDoc.ClearSelection();
                selectedParts.Clear();
            }

            //no parts are selected
            if (selectedParts.Count == 0)
            {//select manually 

                // The as cast yields null when the pick returns nothing or an element that is not
                // a Part, and a null result makes the caller stop.
                var selectedElement = _uiDoc.
                    PromptUserToSelectInModel(ObjectType.Element, _selectionFilter,
                                 FramingLocalizationUtils.GetString("globalCaptionSelectPart"), true) as Part;


                if (selectedElement != null)
                {
                    pickedPart = selectedElement;
                }

            }
            else if (selectedParts.Count == 1) //single splittable part pre selected
            {
                pickedPart = selectedParts[0];
            }

            return pickedPart;
        }
    }
}
