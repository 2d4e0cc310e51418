/*
 * Builds a list of length values from an element's type parameters and can write them back to that
 * element. The constructor asks InstaceTextParametersGetter for the element's type parameters in
 * one fixed parameter group and keeps only those stored as doubles. It wraps each one as a
 * read-only length RuleParameterExtended and sorts the list by caption. UpdateFromRuleParameters
 * then walks that list and sets each value on the same element by caption, so it relies on the
 * element captured at construction. Both steps swallow every exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.CommonControls.Filtering.Interfaces;
using MideLia.ElementExtentions;
using MideLia.Revit.Extentions.Common.Controls.SortMarkClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.CommonUI.ExecutionOrderSwitching.HelperClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules.Exceptins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules.PolygonsStiffener;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.CustmonSpanReplacement.Exceptions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.CutJoins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Opening.Validation;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations.ForExistingDocuments.Printables;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations.ForExistingDocuments.RuleParameters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations.ForExistingDocuments.TreeColumns;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Exceptions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Exceptions.JoinCut;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Exceptions.UIExceptions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Joining;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Joining.TrimmerJoining;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Online;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FormulaClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Schedule;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.ResultClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.SimpleOpenings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.SimpleOpenings.PossibleGenerationFailedException;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TopPlates.Execptions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TopPlates.Validation;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TrussGalztingOptions;
using MideLia.Revit.FramingExtensions4D.Classes.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.APICF;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.APICF.Rule;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.Document;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.ExistingDoc11;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.ExistingDoc16;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.ExistingDoc7;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.Openings.ConditialJoin.DocumentProcessors;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.TrussProcessors;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.View;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.View.CrippleCustomProcessor.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Enums;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.CustomSettingsWindow;
using MideLia.Revit.FramingExtensions4D.Forms.CustomSettingsWindow.GeomMatching;
using MideLia.Revit.FramingExtensions4D.Forms.Elevations;
using MideLia.Revit.FramingExtensions4D.Forms.Elevations.AddRemove;
using MideLia.Revit.FramingExtensions4D.Forms.Elevations.Properties;
using MideLia.Revit.FramingExtensions4D.Forms.EntryPointWindowRules;
using MideLia.Revit.FramingExtensions4D.Forms.FinishSettings;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.Forms.RP.GetValueFromBeamProfile;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public class ParameterGroupVM
    {
        /// <summary>
        /// Group passed to the type-parameter getter to choose which parameters are loaded; it is
        /// held as an enum value cast from a raw integer.
        /// </summary>
        private const BuiltInParameterGroup ReadOnlyParameterGroup = (BuiltInParameterGroup)(-5000103);

        /// <summary>
        /// Element the list was read from and the target of UpdateFromRuleParameters. It is null
        /// when the constructor got null.
        /// </summary>
        private readonly Element e;
        /// <summary>
        /// Starts as an empty list rather than null, so callers can enumerate RuleParameters even
        /// when the element is null or loading fails.
        /// </summary>
        private List<RuleParameterExtended> _ruleParameters = new List<RuleParameterExtended>();

        public ParameterGroupVM(Element el)
        {
            try
            {
                e = el;
                // With a null element nothing is loaded and RuleParameters stays empty, so a later
                // UpdateFromRuleParameters has nothing to write.
                if (el != null)
                {
                    var vals =
                        InstaceTextParametersGetter.GetAllTypeParameters(el.Document, el,
                            ReadOnlyParameterGroup);

                    foreach (var val in vals)
                    {
                        // Integer, string and element-id parameters are skipped; only
                        // double-valued ones are kept, and each is treated as a length.
                        if (val.StorageType == StorageType.Double)
                        {
                            // The parameter name fills both name arguments, and its stored double
                            // is passed in unchanged as a length value.
                            var widthParam = new RuleParameterExtended(el.Document, val.Name, val.Name, UnitType.UT_Length,
                                val.P.AsDouble(), "", true, val.IsReadOnly, "");
                            // Forced to read-only after construction whatever IsReadOnly flag was
                            // passed in, so every loaded entry ends up read-only.
                            widthParam.ReadOnly = true;
                            RuleParameters.Add(widthParam);
                           
                        }
                    }

                    // The sorted copy replaces the list through the setter. If an exception was
                    // thrown earlier in the loop, this line is skipped and the entries added so
                    // far stay in load order.
                    RuleParameters = RuleParameters.OrderBy(x => x.Caption).ToList();
                }
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Replaced as a whole by the constructor's sort; whatever list is set here is exactly what
        /// UpdateFromRuleParameters writes back.
        /// </summary>
        public List<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set => _ruleParameters = value;
        }

        /// <summary>
        /// Writes every entry back to the stored element, matching parameters by Caption and
        /// converting each value as a length with 0 as the fallback.
        /// </summary>
        internal void UpdateFromRuleParameters()
        {
            try
            {
                // Runs in list order. An exception from any entry ends the loop, so earlier
                // entries are written and later ones are not.
                foreach (var p in RuleParameters)
                {
                    FramingParameterUtils.SetParameterValue(e, p.Caption, p.GetValueDoubleFromDoubleOfFractional(e.Document, UnitType.UT_Length, 0d));
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
