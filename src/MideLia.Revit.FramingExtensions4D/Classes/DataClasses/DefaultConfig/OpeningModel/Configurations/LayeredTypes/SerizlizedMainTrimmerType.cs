/*
 * The main trimmer type: a type-by-depth entry that also carries a flag telling whether its type
 * is copied to all trimmers. Its rule-parameter update reads that flag after the base type, size
 * and rotation values.
 */
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class SerizlizedMainTrimmerType:SerializedTypeByDepth
    {
        #region Properties

        /// <summary>
        /// Defaults to false, so nothing is copied until the rule parameter turns it on.
        /// </summary>
        public bool CopyThisTypeToAllTrimmers { get; set; } = false;

        #endregion Properties

        #region Constructors

        public SerizlizedMainTrimmerType() : base()
        {

        }

        public SerizlizedMainTrimmerType(SerializedTypeByDepth serializedType) : base(serializedType)
        {
        }
        #endregion Constructors



        /// <summary>
        /// The base update swallows its own exceptions, so the flag is read even when the base
        /// fails partway. The "rpCopyThisTypeToAllTrimmers" name has no group or index suffix. The
        /// current value is passed to UpdateBoolean with that name.
        /// </summary>
        public override void UpdateFromRuleParameters(MideLia.Revit.WPFStyles.ObservableCollections.ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
        {
            try
            {
                base.UpdateFromRuleParameters(ruleParameters, groupName, index, doc);

                CopyThisTypeToAllTrimmers = ruleParameters.UpdateBoolean("rpCopyThisTypeToAllTrimmers", CopyThisTypeToAllTrimmers);
            }
            catch
            {

            }
        }

    }
}
