using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Holds the opening editors of the framing configuration window; the common opening group
    /// (trimmer types shared by the opening's parts) is the one written back to the opening settings.
    /// </summary>
    public class OpeningVmsManager
    {
        public OpeningVmsManager(CommonOpInfo openingCommonOp)
        {
            OpeningCommonOp = openingCommonOp;
        }

        public CommonOpInfo OpeningCommonOp { get; }

        /// <summary>
        /// Writes the values of the common opening group back to openingInfo; with no common group
        /// nothing is written.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultOpeningFrameInfoBase openingInfo, Document doc)
        {
            OpeningCommonOp?.UpdateFromRuleParameters(openingInfo, doc);
        }
    }
}
