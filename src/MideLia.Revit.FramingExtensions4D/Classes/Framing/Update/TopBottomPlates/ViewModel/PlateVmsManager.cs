using System;
using System.Collections.Generic;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    /// <summary>
    /// Holds the plate editors (top and bottom plates) of the framing configuration window and
    /// applies each operation to every editor in list order.
    /// </summary>
    public class PlateVmsManager
    {
        public List<PlateBlockVm> ViewModels = new List<PlateBlockVm>();

        /// <summary>
        /// Runs actionToExecute on the rule parameters of every editor. An exception from one
        /// editor is swallowed and skips the remaining editors.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                ViewModels.ForEach(x => actionToExecute(x.RuleParameters));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the values of every editor back to its plate settings.
        /// </summary>
        public void Update()
        {
            try
            {
                ViewModels.ForEach(x => x.UpdateFromRuleParameters());
            }
            catch
            {
            }
        }
    }
}
