using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.RP;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// Holds the free end (F join) editors of a frame and applies each operation to every editor
    /// in list order, like VJoinsVmManager does for the angled joins.
    /// </summary>
    public class FJoinsVmManager
    {
        public List<FJoinInfoWPF> ViewModels = new List<FJoinInfoWPF>();

        public void Add(FJoinInfoWPF fJoinInfo)
        {
            ViewModels.Add(fJoinInfo);
        }

        /// <summary>
        /// Sends each editor's type rows round again so width and depth follow the chosen types.
        /// </summary>
        internal void RetrigerBeamType()
        {
            try
            {
                foreach (var v in ViewModels)
                {
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(v.RuleParameters, v.GroupName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes back to a single end segment; the overload below writes to the default wall
        /// frame settings instead.
        /// </summary>
        internal void UpdateFromRuleParameters(EndFrameSegment endSegment, Document doc)
        {
            UpdateEach(x => x.UpdateFromRuleParameters(endSegment, doc));
        }

        internal void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            UpdateEach(x => x.UpdateFromRuleParameters(defaultWallFrameInfo, doc));
        }

        /// <summary>
        /// Writes each editor back on its own, so one that throws does not keep the others from
        /// being written back.
        /// </summary>
        private void UpdateEach(Action<FJoinInfoWPF> update)
        {
            foreach (var x in ViewModels)
            {
                try
                {
                    update(x);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// An exception from the action on one editor is swallowed and skips the remaining editors.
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
    }
}
