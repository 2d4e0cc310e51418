using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Holds the editors of a joined opening configuration: the common opening group (trimmer
    /// types shared by the openings, written back by the caller with the joined opening config)
    /// and the custom join editors of the trimmers between the openings, which
    /// UpdateFromRuleParameters writes back to their connections in list order.
    /// </summary>
    public class JoindeOpeningVmsManager
    {
        public JoindeOpeningVmsManager(CommonOpInfo openingCommonOp)
        {
            OpeningCommonOp = openingCommonOp;
        }

        public CommonOpInfo OpeningCommonOp { get; }

        public List<CustomJoinVmBase> ViewModels = new List<CustomJoinVmBase>();

        public void Add(CustomJoinVmBase customJoinVm)
        {
            ViewModels.Add(customJoinVm);
        }

        /// <summary>
        /// Writes the values of every custom join editor back to its connection.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            ViewModels.ForEach(x => x.UpdateCustomJoinParameters());
        }
    }
}
