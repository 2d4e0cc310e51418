/*
 * Holds the top-cripple rule parameters taken from a shared CommonOpInfo and keeps their read-only
 * flags consistent with one another. InitTopCripples looks each rule up by name, gathers nine of
 * them into an observable collection, registers PropertyChangedCoOpInfo as that collection's
 * change handler, then runs the handler once for three controlling rules so the first locks match
 * the loaded values. InitTopCripples must run before the handler is used, because the handler
 * reads the collection it builds. The handler branches on the sender's name: diagonal placement
 * decides which of the offset, type, spacing and count rules are editable, and placement by
 * virtual header locks or unlocks all the other rules at once.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using System.Linq;
    using MideLia.CollectionExtensions;
    using MideLia.Revit.FramingExtensions4D.Forms.RP;
    using MideLia.Revit.WPFStyles.ObservableCollections;

    /// <summary>
    ///     Класс описывающий общие настройки для стоек.
    /// </summary>
    public class CommonOpInfoTopCripples
    {
        protected RuleParameterExtended ruleRotate180TopCrippleFirst;

        protected RuleParameterExtended topCrippleStudCount_Rule;

        protected RuleParameterExtended topCripplePlaceDiagonal_Rule;
        protected RuleParameterExtended topCrippleType_Rule;

        protected RuleParameterExtended _crippleSpacingType_Rule;

        protected RuleParameterExtended topCrippleDiagonalOffset;

        protected RuleParameterExtended topCrippleNumberOfStuds_Rule;

        protected RuleParameterExtended topCrippleDistributeBySpacing_Rule;

        protected RuleParameterExtended ruleUseTrimmerFamilyForTopCripples_Rule;

        protected RuleParameterExtended ruleUseTrimmerFamilyForBottomCripples_Rule;

        protected RuleParameterExtended ruleTopCripplesPlacingByVirtualHeader_Rule;

        /// <summary>
        /// Set by InitTopCripples to the settings whose RuleParameters the rules were looked up in.
        /// </summary>
        public CommonOpInfo CommonSettings { get; set; }

        /// <summary>
        /// Only the rules placed here by InitTopCripples can have their ReadOnly flag changed by
        /// the handler, since it finds rules by name in this collection.
        /// ruleRotate180TopCrippleFirst and the bottom trimmer rule are not added.
        /// </summary>
        protected WPFStyles.ObservableCollections.ObservableCollectionEx<RuleParameterExtended>
            _ruleParameters;

        /// <summary>
        /// Every rule field stays null until InitTopCripples fills it.
        /// </summary>
        public CommonOpInfoTopCripples()
        {
            
        }

        public RuleParameterExtended RuleRotate180TopCrippleFirst
        {
            get { return ruleRotate180TopCrippleFirst; }
            set { ruleRotate180TopCrippleFirst = value; }
        }

        public RuleParameterExtended TopCrippleType_Rule
        {
            get { return topCrippleType_Rule; }
            set { topCrippleType_Rule = value; }
        }
        public RuleParameterExtended TopCrippleNumberOfStuds_Rule
        {
            get { return topCrippleNumberOfStuds_Rule; }
            set { topCrippleNumberOfStuds_Rule = value; }
        }

        public RuleParameterExtended TopCrippleDistributeBySpacing_Rule
        {
            get { return topCrippleDistributeBySpacing_Rule; }
            set { topCrippleDistributeBySpacing_Rule = value; }
        }

        public RuleParameterExtended TopCrippleDiagonalOffset
        {
            get { return topCrippleDiagonalOffset; }
            set { topCrippleDiagonalOffset = value; }
        }

        public RuleParameterExtended TopCripplePlaceDiagonal_Rule
        {
            get { return topCripplePlaceDiagonal_Rule; }
            set { topCripplePlaceDiagonal_Rule = value; }
        }
        public RuleParameterExtended TopCrippleStudCount_Rule
        {
            get { return topCrippleStudCount_Rule; }
            set { topCrippleStudCount_Rule = value; }
        }

        public RuleParameterExtended CrippleSpacingTypeRule
        {
            get { return _crippleSpacingType_Rule; }

            set { _crippleSpacingType_Rule = value; }
        }

        public RuleParameterExtended RuleUseTrimmerFamilyForTopCripplesRule
        {
            get { return ruleUseTrimmerFamilyForTopCripples_Rule; }
            set { ruleUseTrimmerFamilyForTopCripples_Rule = value; }
        }

        public RuleParameterExtended RuleUseTrimmerFamilyForBottomCripplesRule
        {
            get { return ruleUseTrimmerFamilyForBottomCripples_Rule; }

            set { ruleUseTrimmerFamilyForBottomCripples_Rule = value; }
        }

        public RuleParameterExtended RuleTopCripplesPlacingByVirtualHeaderRule
        {
            get { return ruleTopCripplesPlacingByVirtualHeader_Rule; }

            set { ruleTopCripplesPlacingByVirtualHeader_Rule = value; }
        }

        public void InitTopCripples(CommonOpInfo commonSettings)
        {
            CommonSettings = commonSettings;
            var ruleParameters = commonSettings.RuleParameters;
            // Lookups go by the rule's name in the common settings, which does not always match
            // the field name: the trimmer and virtual header keys have no "_Rule" suffix, so
            // "ruleUseTrimmerFamilyForTopCripples" fills ruleUseTrimmerFamilyForTopCripples_Rule.
            ruleRotate180TopCrippleFirst = ruleParameters.FindParameter("ruleRotate180TopCrippleFirst");
         
            topCrippleStudCount_Rule = ruleParameters.FindParameter("TopCrippleStudCount_Rule");

            topCripplePlaceDiagonal_Rule = ruleParameters.FindParameter("TopCripplePlaceDiagonal_Rule");

            // Assigned through the property, which writes the same field as the other lines.
            TopCrippleDiagonalOffset = ruleParameters.FindParameter("TopCrippleDiagonalOffset");

            topCrippleNumberOfStuds_Rule = ruleParameters.FindParameter("TopCrippleNumberOfStuds_Rule");

            topCrippleDistributeBySpacing_Rule = ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule");

            ruleUseTrimmerFamilyForTopCripples_Rule = ruleParameters.FindParameter("ruleUseTrimmerFamilyForTopCripples");

            ruleUseTrimmerFamilyForBottomCripples_Rule = ruleParameters.FindParameter("ruleUseTrimmerFamilyForBottomCripples");

            ruleTopCripplesPlacingByVirtualHeader_Rule = ruleParameters.FindParameter("ruleTopCripplesPlacingByVirtualHeader");

            topCrippleType_Rule = ruleParameters.FindParameter("TopCrippleType_Rule");

            _crippleSpacingType_Rule = ruleParameters.FindParameter("CrippleSpacingType_Rule");

            // The order here only sets the order of the collection; the handler finds members by
            // name, not by position.
            _ruleParameters = new WPFStyles.ObservableCollections.ObservableCollectionEx<RuleParameterExtended>
            {
                RuleTopCripplesPlacingByVirtualHeaderRule,
                RuleUseTrimmerFamilyForTopCripplesRule,
                TopCrippleDistributeBySpacing_Rule,
                TopCripplePlaceDiagonal_Rule,
                TopCrippleNumberOfStuds_Rule,
                TopCrippleStudCount_Rule,
                TopCrippleDiagonalOffset,
                TopCrippleType_Rule,
                CrippleSpacingTypeRule
            };

            // From here on, a change raised by a member of the collection is expected to reach
            // PropertyChangedCoOpInfo.
            _ruleParameters.SetPropertyChangedEventHandler(this.PropertyChangedCoOpInfo);

            // Each call replays the handler with null event args, as if the rule had just changed,
            // so the read-only states match the loaded values before any edit. The virtual header
            // rule goes last because, when it is off, it locks every other rule and overrides what
            // the two earlier calls set.
            PropertyChangedCoOpInfo(TopCrippleDistributeBySpacing_Rule, null);

            PropertyChangedCoOpInfo(TopCripplePlaceDiagonal_Rule, null);

            PropertyChangedCoOpInfo(ruleParameters.FindParameter("ruleTopCripplesPlacingByVirtualHeader"),
                null);
        }
        /// <summary>
        /// Sets the ReadOnly flag of rules in the collection from the value of the rule that raised
        /// the change. The whole body is inside a catch-all: if First finds no rule with a given
        /// name it throws, the empty catch swallows it, and flags set before that point stay while
        /// later ones are skipped.
        /// </summary>
        public virtual void PropertyChangedCoOpInfo(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                var ruleParam = sender as RuleParameterExtended;
                // Changes to ReadOnly itself are ignored, so the flags this handler sets do not
                // start it again if they are reported back through it. A null e, as in the replays
                // from InitTopCripples, passes this check.
                if(e?.PropertyName == "ReadOnly")
                    return;
                if (ruleParam is not null)
                {
                    #region PorpertyChangeRuleBottomCripples

                    #region BottomCrippleDistributeBySpacing_Rule

                    // With bottom distribution by spacing on, the number of studs is locked and
                    // the stud count is editable; with it off, the two swap.
                    if (ruleParam.Name == "BottomCrippleDistributeBySpacing_Rule")
                    {
                        if (ruleParam.GetValueBoolean())
                        {
                            _ruleParameters.First(x => x.Name == "BottomCrippleNumberOfStuds_Rule").ReadOnly = true;
                            _ruleParameters.First(x => x.Name == "BottomCrippleStudCount_Rule").ReadOnly = false;
                        }
                        else
                        {
                            _ruleParameters.First(x => x.Name == "BottomCrippleNumberOfStuds_Rule").ReadOnly = false;
                            _ruleParameters.First(x => x.Name == "BottomCrippleStudCount_Rule").ReadOnly = true;
                        }
                    }

                    #endregion

                    #region TopCripplePlaceDiagonal_Rule

                    // With diagonal placement on, the diagonal offset and cripple type become
                    // editable, and the spacing and count rules are locked. With it off, it is the
                    // other way around, and distribute by spacing unlocks the spacing or the count.
                    if (ruleParam.Name == "TopCripplePlaceDiagonal_Rule")
                    {
                        if (ruleParam.GetValueBoolean())
                        {
                            _ruleParameters.First(x => x.Name == "TopCrippleDiagonalOffset").ReadOnly = false;
                            _ruleParameters.First(x => x.Name == "TopCrippleType_Rule").ReadOnly = false;
                            _ruleParameters.First(x => x.Name == "TopCrippleDistributeBySpacing_Rule")
                                .ReadOnly = true;
                            _ruleParameters.First(x => x.Name == "TopCrippleStudCount_Rule").ReadOnly = true;
                            _ruleParameters.First(x => x.Name == "TopCrippleNumberOfStuds_Rule").ReadOnly = true;
                        }
                        else
                        {
                            _ruleParameters.First(x => x.Name == "TopCrippleDiagonalOffset").ReadOnly = true;
                            _ruleParameters.First(x => x.Name == "TopCrippleType_Rule").ReadOnly = true;
                            _ruleParameters.First(x => x.Name == "TopCrippleDistributeBySpacing_Rule")
                                .ReadOnly = false;
                            // The current value of distribute by spacing picks which count rule
                            // opens. For example, when it is true the stud count gets ReadOnly =
                            // false and the number of studs gets ReadOnly = true; when it is
                            // false, the reverse.
                            var topBySpacing = _ruleParameters
                                .First(x => x.Name == "TopCrippleDistributeBySpacing_Rule").GetValueBoolean();
                            _ruleParameters.First(x => x.Name == "TopCrippleStudCount_Rule").ReadOnly = !topBySpacing;
                            _ruleParameters.First(x => x.Name == "TopCrippleNumberOfStuds_Rule").ReadOnly = topBySpacing;
                        }
                    }

                    #endregion
                    #endregion
                    // Runs for every RuleParameterExtended sender, whatever its name, after the
                    // checks above, and passes on the full collection and the original sender.
                    TopCripplePropertyChangedHelper.TopCripplePropertyChanges(_ruleParameters, sender);

                    // Acts only while the virtual header rule is visible; when it is hidden, its
                    // value leaves the other rules' flags alone.
                    if (ruleParam.Name == "ruleTopCripplesPlacingByVirtualHeader" && ruleParam.IsVisible)
                    {
                        var isSettingsActive = ruleParam.GetValueBoolean();

                        // A single value locks or unlocks every other rule in the collection at
                        // once. For example, false sets ReadOnly = true on all eight others.
                        _ruleParameters.Where(x => x.Name != "ruleTopCripplesPlacingByVirtualHeader")
                            .ForEachExt(x => x.ReadOnly = !isSettingsActive);

                        // Unlocking everything also unlocks rules that should stay locked, so the
                        // three controlling rules are replayed after it to restore their own lock
                        // states. The replays must come after the bulk assignment, or it would
                        // overwrite them.
                        if (isSettingsActive)
                        {
                            PropertyChangedCoOpInfo(_ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"), e);

                            PropertyChangedCoOpInfo(_ruleParameters.FindParameter("CrippleSpacingType_Rule"), e);

                            PropertyChangedCoOpInfo(_ruleParameters.FindParameter("TopCripplePlaceDiagonal_Rule"), e);

                        }
                        
                    }
                }
            }           
            catch{ }
        }
    }
}
