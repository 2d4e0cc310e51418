using System;
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Holds the ridge block editors of the framing configuration window and applies each
    /// operation to every editor in list order.
    /// </summary>
    public class RidgeVmsManager
    {
        public List<CustomJoinVmBase> ViewModels = new List<CustomJoinVmBase>();

        public void Add(CustomJoinVmBase ridgeVm)
        {
            ViewModels.Add(ridgeVm);
        }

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
        /// Writes the values of every editor back to its ridge block settings.
        /// </summary>
        public void Update()
        {
            try
            {
                ViewModels.ForEach(x => x.UpdateCustomJoinParameters());
            }
            catch
            {
            }
        }
    }
}
