/*
 * Keeps the left and right trimmer-stud custom join editors of an opening configuration in step
 * through one boolean symmetry parameter. It follows the king version but works on the
 * configuration's trimmer settings. CreateRuleParameters must run first, and it also gives each
 * editor a callback that reports whether the king settings on the same side have a count. The
 * symmetry toggle sits at the top of the left editor's list and drives Sync.
 * UpdateCustomJoinParameters writes the values back and copies left over right when symmetric.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.WPFStyles.EventsHandlers;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
	public class CustomTrimmerLeftAndRightVm
	{
        private readonly DefaultOpeningFrameInfoBase _openingConfig;
        /// <summary>
        /// Taken from openingConfig once, in the constructor, so every read and write of trimmer
        /// settings in this class goes to that object.
        /// </summary>
        private readonly CustomTrimmerType _customTrimmerType;

		public CustomTrimmerVmBase LeftTrimmersVm { get; set; }

		public CustomTrimmerVmBase RightTrimmersVm { get; set; }

		public CustomTrimmerLeftAndRightVm(DefaultOpeningFrameInfoBase openingConfig)
		{
			_openingConfig = openingConfig;
			_customTrimmerType = openingConfig.CustomTrimmerType;
		}

		public void Sync(bool trimmersAreSymetrical)
		{
            SetVisibilityAndNames(trimmersAreSymetrical);
        }

        /// <summary>
        /// Uses the same visibility rules as the king version, but every title update checks for
        /// null. Called before CreateRuleParameters, it therefore does nothing.
        /// </summary>
        private void SetVisibilityAndNames(bool trimmersAreSymetrical)
        {
            LeftTrimmersVm?.EnableCustomJoinChanged(true);

            if (RightTrimmersVm != null)
            {
                RightTrimmersVm.EnableCustomJoinChanged(!trimmersAreSymetrical);
                RightTrimmersVm.IsVisible = !trimmersAreSymetrical;
            }

            if (trimmersAreSymetrical)
            {
                if (LeftTrimmersVm != null) LeftTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer") + " Left & Right";
            }
            else
            {
                if (LeftTrimmersVm != null) LeftTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer") + " Left";
                if (RightTrimmersVm != null) RightTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer") + " Right";
            }
        }

        /// <summary>
        /// Handles the symmetry toggle. A sender that is not a RuleParameterExtended gives null and
        /// changes nothing.
        /// </summary>
        private void TrimmersAreSymetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            bool? val = (sender as RuleParameterExtended)?.GetValueBoolean();
            if (val != null)
                Sync((bool)val);
        }

		public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isInstanceConfiguration, TypesFilter typesFilter,
            bool extendEndsEnabled)
		{
			// The lambda runs each time the editor calls it, so it reports the king settings at
			// that moment rather than at construction. The left editor is tied to the left king
			// side and the right editor to the right king side.
			LeftTrimmersVm = new CustomTrimmerVmBase(_customTrimmerType.CustomTypeLeft, extendEndsEnabled, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, true,
                ()=>_openingConfig.CustomKingType.HasCount(FrameSide.Left) );
			LeftTrimmersVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

			RightTrimmersVm = new CustomTrimmerVmBase(_customTrimmerType.CustomTypeRight, extendEndsEnabled, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, false,
                () => _openingConfig.CustomKingType.HasCount(FrameSide.Right));
			RightTrimmersVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

			// This name, rpAreSymetrical, differs from the king toggle's name and must match the
			// lookup in UpdateCustomJoinParameters.
			RuleParameterExtended rpTrimmersAreSymetrical = RuleParameterExtended.CreateBooleanParameter("rpAreSymetrical",
                FramingLocalizationUtils.GetString("globalCaptionTrimmersAreSymetrical"), _customTrimmerType.IsSymetrical, true, null);
			rpTrimmersAreSymetrical.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(this.TrimmersAreSymetricalChanged, h => rpTrimmersAreSymetrical.PropertyChanged -= h);
			LeftTrimmersVm.RuleParameters.Insert(0, rpTrimmersAreSymetrical);
			// Applies the stored state once here. Later changes to the toggle go through
			// TrimmersAreSymetricalChanged.
			SetVisibilityAndNames(_customTrimmerType.IsSymetrical);
		}

		public void UpdateCustomJoinParameters()
		{
			LeftTrimmersVm.UpdateCustomJoinParameters();
			RightTrimmersVm.UpdateCustomJoinParameters();

			// Stores the toggle's value. When it is true, the right trimmer settings are replaced
			// by the CloneXML result of the left settings, so values just written by the right
			// editor are overwritten.
			_customTrimmerType.IsSymetrical = LeftTrimmersVm.RuleParameters.FindParameter("rpAreSymetrical").GetValueBoolean();

			if (_customTrimmerType.IsSymetrical)
			{
				_customTrimmerType.CustomTypeRight = _customTrimmerType.CustomTypeLeft.CloneXML<CustomTrimmerConnection>();
			}
		}

        /// <summary>
        /// Assigns each matching beam type value to itself, left side first and then right, so the
        /// setters run again. Each side is in its own try, so a failure on one side does not stop
        /// the other. Exceptions are swallowed, including those from a null editor before
        /// CreateRuleParameters.
        /// </summary>
        public void ReTriggerBeamTypesOpening()
        {
	        try
	        {
		        var beamTypes = LeftTrimmersVm.RuleParameters.Where(x => x.Name.StartsWith(LeftTrimmersVm.GroupName+ "ruleBeamType"));
		        foreach (var bType in beamTypes)
		        {
			        bType.ValueString = bType.ValueString;
		        }
	        }
	        catch { }

	        try
	        {
		        var beamTypes = RightTrimmersVm.RuleParameters.Where(x => x.Name.StartsWith(RightTrimmersVm.GroupName + "ruleBeamType"));
		        foreach (var bType in beamTypes)
		        {
					bType.ValueString = bType.ValueString; ;
		        }
	        }
	        catch { }
        }

    }
}
