/*
 * Keeps the left and right king-stud custom join editors of an opening configuration in step
 * through one boolean symmetry parameter. CreateRuleParameters must run first: it builds both
 * editors from the configuration's left and right king settings and puts the toggle at the top of
 * the left editor's parameter list. Changing the toggle calls back into Sync, which hides and
 * disables the right editor and renames the left one when symmetry is on.
 * UpdateCustomJoinParameters writes the editors' values back to the shared configuration and, when
 * symmetric, replaces the right settings with the left ones.
 */
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.WPFStyles.EventsHandlers;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
	public class CustomKingLeftAndRightVm
	{
        /// <summary>
        /// The shared configuration object; its CustomKingType is read when the editors are built
        /// and written back in UpdateCustomJoinParameters.
        /// </summary>
        private readonly DefaultOpeningFrameInfoBase _openingConfig;

		public CustomKingVmBase LeftKingsVm { get; set; }

		public CustomKingVmBase RightKingsVm { get; set; }

		public CustomKingLeftAndRightVm(DefaultOpeningFrameInfoBase openingConfig)
		{
			_openingConfig = openingConfig;
		}

		public void Sync(bool kingsAreSymetrical)
		{
            SetVisibilityAndNames(kingsAreSymetrical);
        }

        /// <summary>
        /// The left editor stays enabled in both modes, and the right one is enabled and shown only
        /// when the sides are not symmetric. For example, with symmetry on, the right editor is
        /// hidden and the left title becomes the localized king caption followed by " Left &amp;
        /// Right".
        /// </summary>
        private void SetVisibilityAndNames(bool kingsAreSymetrical)
        {
            LeftKingsVm?.EnableCustomJoinChanged(true);

            if (RightKingsVm != null)
            {
                RightKingsVm.EnableCustomJoinChanged(!kingsAreSymetrical);
                RightKingsVm.IsVisible = !kingsAreSymetrical;
            }

            if (kingsAreSymetrical)
            {
                LeftKingsVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionKingTabName") + " Left & Right";
            }
            else
            {
                LeftKingsVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionKingTabName") + " Left";
                RightKingsVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionKingTabName") + " Right";
            }
        }

        /// <summary>
        /// Runs when the symmetry toggle raises PropertyChanged. If the sender is not a
        /// RuleParameterExtended, the value is null and nothing changes.
        /// </summary>
        private void KingsAreSymetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            bool? val = (sender as RuleParameterExtended)?.GetValueBoolean();
            if (val != null)
                Sync((bool)val);
        }

		public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isInstanceConfiguration, TypesFilter typesFilter,
            bool extendEndsEnabled)
		{
			LeftKingsVm = new CustomKingVmBase(_openingConfig.CustomKingType.CustomKingTypeLeft, extendEndsEnabled, StudType.KingStud, isInstanceConfiguration, typesFilter, doc, true);
			LeftKingsVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);


            RightKingsVm = new CustomKingVmBase(_openingConfig.CustomKingType.CustomKingTypeRight, extendEndsEnabled, StudType.KingStud, isInstanceConfiguration, typesFilter, doc, false);
            RightKingsVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

            // UpdateCustomJoinParameters later searches for the name rpKingsAreSymetrical, so the
            // two names must match. The handler is attached through MakeWeakSpecial, which is
            // given a delegate that unsubscribes it.
            RuleParameterExtended rpKingsArerpKingsAreSymetrical = RuleParameterExtended.CreateBooleanParameter("rpKingsAreSymetrical",
                FramingLocalizationUtils.GetString("globalCaptionKingsAreSymetrical"), _openingConfig.CustomKingType.IsSymetrical, true, null);
            rpKingsArerpKingsAreSymetrical.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(this.KingsAreSymetricalChanged, h => rpKingsArerpKingsAreSymetrical.PropertyChanged -= h);
            // Index 0 puts the toggle first in the left editor's list, and only the left list
            // holds it.
            LeftKingsVm.RuleParameters.Insert(0, rpKingsArerpKingsAreSymetrical);
            // Applies the stored symmetry once here, because the handler only reacts to changes
            // made after this point.
            SetVisibilityAndNames(_openingConfig.CustomKingType.IsSymetrical);
        }

		public void UpdateCustomJoinParameters()
		{
            // Each editor first writes its values into its own side's settings, before the
            // symmetry copy below.
            LeftKingsVm.UpdateCustomJoinParameters();
    	    RightKingsVm.UpdateCustomJoinParameters();

            // Reads the toggle back out of the left list by the name it was created with.
            _openingConfig.CustomKingType.IsSymetrical = LeftKingsVm.RuleParameters.FindParameter("rpKingsAreSymetrical").GetValueBoolean();

            if (_openingConfig.CustomKingType.IsSymetrical)
            {
                // When symmetric, the right settings are replaced by the CloneXML result of the
                // left settings, so both sides end up with the left values and any edits to the
                // right editor are overwritten.
                _openingConfig.CustomKingType.CustomKingTypeRight = _openingConfig.CustomKingType.CustomKingTypeLeft.CloneXML<CustomConnectionBase>();
            }
		}

        /// <summary>
        /// Assigns each beam type parameter's ValueString to itself, so the setter's logic runs
        /// again with the current value. Parameters are chosen by the editor's GroupName followed
        /// by "ruleBeamType". Each side has its own try, so an exception on the left does not skip
        /// the right. Before CreateRuleParameters the null editor throws, the exception is caught,
        /// and nothing is done.
        /// </summary>
        public void ReTriggerBeamTypesOpening()
        {
            try
            {
                var beamTypes = LeftKingsVm.RuleParameters.Where(x => x.Name.StartsWith(LeftKingsVm.GroupName + "ruleBeamType"));
                foreach (var bType in beamTypes)
                {
                    bType.ValueString = bType.ValueString;
                }
            }
            catch { }

            try
            {
                var beamTypes = RightKingsVm.RuleParameters.Where(x => x.Name.StartsWith(RightKingsVm.GroupName + "ruleBeamType"));
                foreach (var bType in beamTypes)
                {
                    bType.ValueString = bType.ValueString; ;
                }
            }
            catch { }
        }
    }
}
