/*
 * Wraps a nogging's custom connection in a view model that builds, reads back and reacts to an
 * editable list of rule parameters. CreateRuleParameters assembles the list from the join settings
 * plus whichever of three optional child view models were passed in, then moves key entries to the
 * top and attaches the change handler. UpdateFromRuleParameters pushes edited values back into the
 * children and the join. PropertyChangedMy forwards each change to the children. The children are
 * readonly and fixed at construction, so the sections that appear depend on how the instance was
 * built.
 */
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.WPFStyles.EventsHandlers;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

/// <summary>
/// Holds the custom connection being edited; NoggingSettings and NoggingBlockVm refer to the same
/// holder.
/// </summary>
public class NoggingBlock
{
    public CustomConnectionBase Block { get; set; }
}

public class NoggingBlockVm : CustomJoinVmBase
{
    private readonly NoggingBlock _block;
    private readonly NoggingInfoVM _otherSettingsVm;

    private TypeOfNogging _typeOfNogging;
    private readonly CutOpeningsInfoVM _cutOpeningVm;
    private readonly HorAdditionalElementVM _horAdditionalVm;

    /// <summary>
    /// The base always receives a standard opening, join type F and two false flags; the tag
    /// becomes VerticalNogging only for vertical noggings.
    /// </summary>
    public NoggingBlockVm(NoggingInfoVM otherSettingsVm, NoggingBlock block, bool extendEndsEnabed, StudType studType, bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, TypeOfNogging typeOfNogging, CutOpeningsInfoVM cutOpeningVm = null, HorAdditionalElementVM horAdditionalVm = null)
        : base(block.Block, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, false, FrameOpeningType.StandardOpening, WallJoinType.F, false)
    {
        _horAdditionalVm = horAdditionalVm;
        _cutOpeningVm = cutOpeningVm;
        _typeOfNogging = typeOfNogging;
        _block = block;
        _otherSettingsVm = otherSettingsVm;
        GroupName = "NoggingBlock";
        TAG = "Nogging";
        if (typeOfNogging == TypeOfNogging.VerticalNogging)
        {
            TAG = "VerticalNogging";
        }
    }

    public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt)
    {
        RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        // Added to the list only in the case below, and even then visible only when the global
        // state is roof.
        var extInt = new RuleParameterExtended
                     {
                         Name = "ExternalInternalType",
                         Caption = FramingLocalizationUtils.GetString("globalCaptionExternalInternalIs", ""),
                         IsVisible = GLOBAL_STATE.IsRoof()
                     };

        // The options are every ExternalInternalType member, keyed by name with a localized
        // caption, and the current value comes from the general settings.
        if (_otherSettingsVm != null && StudsType != StudType.VerticalNoggingStud)
        {
            foreach (var enu in Enum.GetValues(typeof(ExternalInternalType)))
            {
                extInt.AddKeyValue(Enum.GetName(typeof(ExternalInternalType), enu),
                      MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions.MultilangEnumerationConv.GetMultilanguageString(enu), "");
            }
            extInt.ValueString = Enum.GetName(typeof(ExternalInternalType), _otherSettingsVm._base1.ExternalInternalType);
            extInt.SetDataType(typeof(string));
            RuleParameters.Add(extInt);
        }

        // Join entries come first, then the child sections in a fixed order: general settings, cut
        // openings, additional horizontal elements, each rebuilt before it is appended.
        CreateCustomJoinRuleParameters(beamCache, ct, mt);

        if (_otherSettingsVm != null)
        {
            _otherSettingsVm.CreateRuleParameters(doc, lengthFormat, beamCache, ct, mt);
            RuleParameters.AddRange(_otherSettingsVm.RuleParameters);
        }

        if (_cutOpeningVm != null)
        {
            _cutOpeningVm.CreateRuleParameters(doc, beamCache, mt);
            RuleParameters.AddRange(_cutOpeningVm.RuleParameters);
        }
        if (_horAdditionalVm != null)
        {
            _horAdditionalVm.CreateRuleParameters(doc, beamCache, mt);
            RuleParameters.AddRange(_horAdditionalVm.RuleParameters);
        }

        MoveInsertNoggingsSettingToTop();

        // Only one handler form is attached: the weak wrapper when the global flag is set,
        // otherwise the method itself, which is why this branch returns early.
        if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
        {
            RuleParameters.SetPropertyChangedEventHandler(
                EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                    PropertyChangedMy,
                    h => _ruleParameters.PropertyChanged -= h));
            return;
        }

        RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
    }

    /// <summary>
    /// Each call moves one entry to index 0, so entries end in reverse call order: Description,
    /// insertNoggings_Rule, ruleFrameHostStructuralFilter, ruleUseShortNoggings and so on, down to
    /// alignWithProjectBasePoint. ruleFrameHostStructuralFilter is moved twice and the later call
    /// decides its place.
    /// </summary>
    private void MoveInsertNoggingsSettingToTop()
    {
        MoveSettingToTop("alignWithProjectBasePoint");
        MoveSettingToTop("verticalNoggingIntersectsStudResolveType");
        MoveSettingToTop("ruleFrameHostStructuralFilter");
        MoveSettingToTop("ruleFrameHostJoinTypeFilter");
        MoveSettingToTop("ruleUseLastRow");
        if (_cutOpeningVm != null)
        {
            MoveSettingToTop("ruleCrossTopToStud");
            MoveSettingToTop("ruleCrossDiagonalCripple");
        }
        MoveSettingToTop("ruleDiagonalNoggingPlacementType");
        MoveSettingToTop("ruleUseShortNoggings");
        MoveSettingToTop("ruleFrameHostStructuralFilter");
        MoveSettingToTop("insertNoggings_Rule");
        MoveSettingToTop("Description");
    }

    /// <summary>
    /// Names that are not found are skipped, and exceptions are swallowed so the remaining moves
    /// still run.
    /// </summary>
    private void MoveSettingToTop(string name)
    {
        try
        {
            var param = RuleParameters.FindParameter(name);
            if (param != null)
            {
                RuleParameters.Remove(param);
                RuleParameters.Insert(0, param);
            }
        }
        catch { }
    }

    /// <summary>
    /// Sets the connection type to T before the base builds the join entries, and passes false for
    /// the read-only flag whatever the caller gave.
    /// </summary>
    public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
    {
        _connectionType = WallJoinType.T;
        base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
    }

    /// <summary>
    /// Values are read back in build order; if reading the external/internal entry throws, the
    /// previous value stays.
    /// </summary>
    public void UpdateFromRuleParameters(Document doc)
    {
        _otherSettingsVm?.UpdateFromRuleParameters(doc);
        _cutOpeningVm?.UpdateFromRuleParameters(doc);
        _horAdditionalVm?.UpdateFromRuleParameters(doc);

        UpdateCustomJoinParameters();

        if (_otherSettingsVm != null)
        {
            try
            {
                _otherSettingsVm._base1.ExternalInternalType = RuleParameters.UpdateEnum("ExternalInternalType", _otherSettingsVm._base1.ExternalInternalType);
            }
            catch { }
        }
    }

    public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
    {
        _otherSettingsVm?.PropertyChangedMy(sender, e);
        _cutOpeningVm?.PropertyChangedMy(sender, e);
        _horAdditionalVm?.PropertyChangedMy(sender, e);

        var rule = sender as RuleParameterExtended;
        // Any other sender or name changes nothing here; turning the insert switch off makes the
        // join and external/internal entries read-only, and turning it on makes them editable.
        if (rule?.Name == "insertNoggings_Rule")
        {
            RuleParameters.SetReadOnlyForParameter("customJoinRuleParameter", !rule.GetValueBoolean());
            RuleParameters.SetReadOnlyForParameter("ExternalInternalType", !rule.GetValueBoolean());
        }
    }

    /// <summary>
    /// Cut-opening and additional-element blocks return empty; otherwise the general settings'
    /// index is shown as a Roman numeral, or null when there are no general settings.
    /// </summary>
    public string GetIndexString()
    {
        if (_cutOpeningVm != null || _horAdditionalVm != null)
        {
            return string.Empty;
        }
        return _otherSettingsVm?.GetRomanNumberFromIndex(_otherSettingsVm.Index);
    }

    /// <summary>
    /// Refreshes the insert switch caption so it follows the new index; a missing entry is ignored.
    /// </summary>
    public void SetIndex(int index)
    {
        if (_otherSettingsVm != null)
        {
            _otherSettingsVm.Index = index;
            try
            {
                _otherSettingsVm.RuleParameters.FindParameter("insertNoggings_Rule").Caption =
                    _otherSettingsVm.GetInsertNoggingsCaption();
            }
            catch { }
        }
    }
}
