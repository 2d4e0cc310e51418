/*
 * Holds the default opening framing configuration and moves its settings to and from a
 * rule-parameter collection through the base class helpers. GetConfig returns an instance flagged
 * as empty and built by the default constructor. UpdateFromRuleParameters reads RuleParametersB,
 * which CreateRuleParameters replaces with a freshly filled collection.
 */
using MideLia.Revit.WPFStyles.ObservableCollections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.ButtomSupportAndTrimmers;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    public class DefaultOpeningFrameInfo : DefaultOpeningFrameInfoBase
    {
        #region Constructors


        public DefaultOpeningFrameInfo()
        { }

        /// <summary>
        /// Factory used in place of the bare constructor so that callers can tell, through
        /// IsEmptyAndInitalizedFromDefaultConstructor, that nothing has been loaded into this
        /// instance yet.
        /// </summary>
        public static DefaultOpeningFrameInfo GetConfig()
        {
            var Framework = new DefaultOpeningFrameInfo();
            Framework.IsEmptyAndInitalizedFromDefaultConstructor = true;
            return Framework;
        }

        #endregion Constructors

        #region Methods

        public void CreateRuleParameters(FrameOpening fOpening, Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, StructuralMaterialType mt)
        {
            // A new collection is assigned on every call, so parameters from an earlier call are
            // dropped instead of being appended to.
            RuleParametersB = new ObservableCollectionEx<RuleParameterExtended>();
            CreateRuleParametersBASE(fOpening, RuleParametersB, doc, lengthFormat, groupIdent, ct, mt);
        }

        public void UpdateFromRuleParameters(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            UpdateFromRuleParametersBASE(fOpening, RuleParametersB, doc, frame);
        }

        #endregion Methods
    }
}
