using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The user-defined make-up of the trimmers on one side of an opening (a custom connection
    /// whose items are the trimmer members).
    /// </summary>
    public class CustomTrimmerConnection : CustomConnectionBase
    {
        /// <summary>
        /// Where the trimmers reach up to a support header whose ends meet the top plate, they are
        /// joined to the top plate instead.
        /// </summary>
        public bool ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints { get; set; }

        /// <summary>
        /// True when one of the trimmer members placed by the connection is of the given kind.
        /// </summary>
        public bool ContainsTrimmerPosition(TrimmerType trimmerType)
        {
            return Definition?.Items?.Any(x => x?.JoinItemDefinition != null && x.JoinItemDefinition.Count > 0
                                               && x.JoinItemDefinition.TrimmerData?.TrimmerType == trimmerType) == true;
        }
    }
}
