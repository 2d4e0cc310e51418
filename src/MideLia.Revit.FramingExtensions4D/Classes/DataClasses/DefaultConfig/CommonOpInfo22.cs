/*
 * Holds the rule parameters for an opening's top and bottom cripples and trimmers, and keeps their
 * editable state consistent. Init picks each rule by name out of a shared settings collection and
 * gathers the cripple rules into a working list. It then attaches PropertyChangedCoOpInfo to that
 * list and runs it once per controlling rule to set the starting read-only flags. After that, each
 * change to a listed rule goes through PropertyChangedCoOpInfo, which locks or unlocks dependent
 * rules by name. Init must run before the handler, since the handler searches the working list
 * that Init builds.
 */
using System.ComponentModel;
using System.Linq;
using MideLia.CollectionExtensions;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

#nullable disable
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class CommonOpInfo22 : CommonOpInfoTopCripples
{
  /// <summary>
  /// Rules picked by name in Init; each stays null before Init runs, or when no rule of that name
  /// exists in the settings.
  /// </summary>
  private RuleParameterExtended ruleRotate180TopTrimmerFirst;
  private RuleParameterExtended ruleTopBottomTrimmerIsPreassembled;
  private RuleParameterExtended topTrimmerStudCount;
  private RuleParameterExtended ruleRotate180BottomTrimmerFirst;
  private RuleParameterExtended bottomTrimmerStudCount;
  public RuleParameterExtended allignCripplesWithStuds_Rule;
  private RuleParameterExtended bottomCrippleNumberOfStuds_Rule;
  private RuleParameterExtended bottomCrippleDistributeBySpacing_Rule;
  private RuleParameterExtended ruleRotate180BottomCrippleFirst;
  private RuleParameterExtended bottomCrippleStudCount_Rule;

  public RuleParameterExtended RuleRotate180TopTrimmerFirst
  {
    get => ruleRotate180TopTrimmerFirst;
    set => ruleRotate180TopTrimmerFirst = value;
  }

  public RuleParameterExtended TopTrimmerStudCount
  {
    get => topTrimmerStudCount;
    set => topTrimmerStudCount = value;
  }

  public RuleParameterExtended RuleRotate180BottomTrimmerFirst
  {
    get => ruleRotate180BottomTrimmerFirst;
    set => ruleRotate180BottomTrimmerFirst = value;
  }

  public RuleParameterExtended BottomTrimmerStudCount
  {
    get => bottomTrimmerStudCount;
    set => bottomTrimmerStudCount = value;
  }

  public RuleParameterExtended BottomCrippleNumberOfStuds_Rule
  {
    get => bottomCrippleNumberOfStuds_Rule;
    set => bottomCrippleNumberOfStuds_Rule = value;
  }

  public RuleParameterExtended BottomCrippleDistributeBySpacing_Rule
  {
    get => bottomCrippleDistributeBySpacing_Rule;
    set => bottomCrippleDistributeBySpacing_Rule = value;
  }

  public RuleParameterExtended RuleRotate180BottomCrippleFirst
  {
    get => ruleRotate180BottomCrippleFirst;
    set => ruleRotate180BottomCrippleFirst = value;
  }

  public RuleParameterExtended BottomCrippleStudCount_Rule
  {
    get => bottomCrippleStudCount_Rule;
    set => bottomCrippleStudCount_Rule = value;
  }

  public RuleParameterExtended RuleTopBottomTrimmerIsPreassembled
  {
    get => ruleTopBottomTrimmerIsPreassembled;
    set => ruleTopBottomTrimmerIsPreassembled = value;
  }

  public CommonOpInfo22()
  {
  }

  /// <summary>
  /// Must run before any change events: it stores the shared settings, fills the rule fields and
  /// builds the working list the handler searches. A name missing from commonSettings leaves its
  /// rule null, because Find and FirstOrDefault return null when nothing matches.
  /// </summary>
  public void Init(CommonOpInfo commonSettings)
  {
    CommonSettings = commonSettings;
    ObservableCollectionEx<RuleParameterExtended> ruleParameters = commonSettings.RuleParameters;


    // Lookups match Name exactly, so each string must equal the name stored in the settings. For
    // some rules that name differs from the field name, as with TopBottomTrimmerIsPreassembled.
    ruleRotate180TopTrimmerFirst =
      ruleParameters.ToList().Find(x => x.Name == "ruleRotate180TopTrimmerFirst");
    ruleTopBottomTrimmerIsPreassembled =
      ruleParameters.FindParameter("TopBottomTrimmerIsPreassembled");
    topTrimmerStudCount = ruleParameters.ToList().Find(x => x.Name == "TopTrimmerStudCount");
    ruleRotate180BottomTrimmerFirst =
      ruleParameters.ToList().Find(x => x.Name == "ruleRotate180BottomTrimmerFirst");
    bottomTrimmerStudCount = ruleParameters.ToList().Find(x => x.Name == "BottomTrimmerStudCount");
    ruleRotate180TopCrippleFirst =
      ruleParameters.ToList().Find(x => x.Name == "ruleRotate180TopCrippleFirst");
    topCrippleStudCount_Rule = ruleParameters.ToList().Find(x => x.Name == "TopCrippleStudCount_Rule");
    topCripplePlaceDiagonal_Rule =
      ruleParameters.ToList().Find(x => x.Name == "TopCripplePlaceDiagonal_Rule");
    TopCrippleDiagonalOffset =
      ruleParameters.ToList().Find(x => x.Name == "TopCrippleDiagonalOffset");
    ruleRotate180BottomCrippleFirst =
      ruleParameters.ToList().Find(x => x.Name == "ruleRotate180BottomCrippleFirst");
    bottomCrippleStudCount_Rule =
      ruleParameters.ToList().Find(x => x.Name == "BottomCrippleStudCount_Rule");
    topCrippleNumberOfStuds_Rule =
      ruleParameters.ToList().Find(x => x.Name == "TopCrippleNumberOfStuds_Rule");
    topCrippleDistributeBySpacing_Rule =
      ruleParameters.ToList().Find(x => x.Name == "TopCrippleDistributeBySpacing_Rule");
    ruleUseTrimmerFamilyForTopCripples_Rule =
      ruleParameters.FirstOrDefault(x => x.Name == "ruleUseTrimmerFamilyForTopCripples");
    ruleUseTrimmerFamilyForBottomCripples_Rule =
      ruleParameters.FirstOrDefault(x => x.Name == "ruleUseTrimmerFamilyForBottomCripples");
    RuleTopCripplesPlacingByVirtualHeaderRule =
      ruleParameters.FirstOrDefault(x => x.Name == "ruleTopCripplesPlacingByVirtualHeader");
    bottomCrippleNumberOfStuds_Rule =
      ruleParameters.ToList().Find(x => x.Name == "BottomCrippleNumberOfStuds_Rule");
    bottomCrippleDistributeBySpacing_Rule =
      ruleParameters.ToList().Find(x => x.Name == "BottomCrippleDistributeBySpacing_Rule");
    topCrippleType_Rule = ruleParameters.ToList().Find(x => x.Name == "TopCrippleType_Rule");
    _crippleSpacingType_Rule = ruleParameters.ToList()
      .Find(x => x.Name == "CrippleSpacingType_Rule");

    // A fresh list holding the same rule instances found above, limited to the cripple rules;
    // trimmer rules are not in it, so the handler never toggles them.
    _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
    _ruleParameters.Add(RuleTopCripplesPlacingByVirtualHeaderRule); //0
    _ruleParameters.Add(RuleUseTrimmerFamilyForTopCripplesRule);
    _ruleParameters.Add(RuleUseTrimmerFamilyForBottomCripplesRule);
    _ruleParameters.Add(TopCrippleDistributeBySpacing_Rule);
    _ruleParameters.Add(BottomCrippleDistributeBySpacing_Rule);
    _ruleParameters.Add(TopCripplePlaceDiagonal_Rule);
    _ruleParameters.Add(TopCrippleNumberOfStuds_Rule);
    _ruleParameters.Add(TopCrippleStudCount_Rule);
    _ruleParameters.Add(BottomCrippleNumberOfStuds_Rule);
    _ruleParameters.Add(BottomCrippleStudCount_Rule);
    _ruleParameters.Add(TopCrippleDiagonalOffset);
    _ruleParameters.Add(TopCrippleType_Rule);
    _ruleParameters.Add(CrippleSpacingTypeRule);
    _ruleParameters.Add(BottomCrippleStudCount_Rule);
    _ruleParameters.Add(BottomCrippleNumberOfStuds_Rule);
    _ruleParameters.Add(BottomCrippleDistributeBySpacing_Rule);
    // From here on, a change to any listed rule calls PropertyChangedCoOpInfo with that rule as
    // sender.
    _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedCoOpInfo);
    // Each call passes a null event, whose name is not "ReadOnly", so the handler runs fully and
    // sets the starting flags. The virtual-header rule goes last because it can override every
    // flag set before it.
    PropertyChangedCoOpInfo(TopCrippleDistributeBySpacing_Rule, null);
    PropertyChangedCoOpInfo(BottomCrippleDistributeBySpacing_Rule, null);
    PropertyChangedCoOpInfo(TopCripplePlaceDiagonal_Rule, null);
    PropertyChangedCoOpInfo(
      _ruleParameters.FindParameter("ruleTopCripplesPlacingByVirtualHeader"), null);
  }

  public override void PropertyChangedCoOpInfo(object sender, PropertyChangedEventArgs e)
  {
    // The empty catch swallows every exception, for example First throwing when a name is absent
    // from the working list. Flags set before the throw keep their new values, and the remaining
    // steps are skipped.
    try
    {
      var ruleParameterExtended = sender as RuleParameterExtended;
      // ReadOnly changes are ignored, so if the handler's own ReadOnly assignments are reported
      // back here, they cannot start another round.
      if (e?.PropertyName == "ReadOnly")
      {
        return;
      }

      if (ruleParameterExtended != null)
      {
        // The top-cripple helper runs first for every sender; the bottom and diagonal branches
        // below then adjust their own rules.
        TopCripplePropertyChangedHelper.TopCripplePropertyChanges(_ruleParameters, sender);
        // Spacing and a fixed stud number exclude each other. With spacing true, NumberOfStuds
        // locks and StudCount opens; with spacing false it is the reverse.
        if (ruleParameterExtended.Name == "BottomCrippleDistributeBySpacing_Rule")
        {
          if (ruleParameterExtended.GetValueBoolean())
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
        else if (ruleParameterExtended.Name == "TopCripplePlaceDiagonal_Rule")
        {
          // Diagonal top cripples open the offset and type rules and lock all three bottom cripple
          // rules.
          if (ruleParameterExtended.GetValueBoolean())
          {
            _ruleParameters.First(x => x.Name == "TopCrippleDiagonalOffset").ReadOnly = false;
            _ruleParameters.First(x => x.Name == "TopCrippleType_Rule").ReadOnly = false;
            _ruleParameters.First(x => x.Name == "BottomCrippleDistributeBySpacing_Rule").ReadOnly =
              true;
            _ruleParameters.First(x => x.Name == "BottomCrippleStudCount_Rule").ReadOnly = true;
            _ruleParameters.First(x => x.Name == "BottomCrippleNumberOfStuds_Rule").ReadOnly = true;
          }
          else
          {
            // Without diagonal placement the bottom rules reopen, and the two count rules are set
            // from the current spacing value the same way as in the spacing branch above.
            _ruleParameters.First(x => x.Name == "TopCrippleDiagonalOffset").ReadOnly = true;
            _ruleParameters.First(x => x.Name == "TopCrippleType_Rule").ReadOnly = true;
            _ruleParameters.First(x => x.Name == "BottomCrippleDistributeBySpacing_Rule").ReadOnly = false;
            var bottomBySpacing = _ruleParameters
              .First(x => x.Name == "BottomCrippleDistributeBySpacing_Rule").GetValueBoolean();
            _ruleParameters.First(x => x.Name == "BottomCrippleStudCount_Rule").ReadOnly = !bottomBySpacing;
            _ruleParameters.First(x => x.Name == "BottomCrippleNumberOfStuds_Rule").ReadOnly = bottomBySpacing;
            // These repeat the three settings above through the properties. They matter only if a
            // property no longer points at the same object as the list entry.
            BottomCrippleStudCount_Rule.ReadOnly = !bottomBySpacing;
            BottomCrippleNumberOfStuds_Rule.ReadOnly = bottomBySpacing;
            BottomCrippleDistributeBySpacing_Rule.ReadOnly = false;
          }
        }

        // Only a visible virtual-header rule acts as a master switch; while it is hidden, its
        // value changes nothing here.
        if (ruleParameterExtended.Name == "ruleTopCripplesPlacingByVirtualHeader" &&
            ruleParameterExtended.IsVisible)
        {
          var isSettingsActive =
            ruleParameterExtended.GetValueBoolean();
          // Sets every other working rule's ReadOnly to the opposite of the switch, so a false
          // value locks all of them.
          _ruleParameters
            .Where(x => x.Name != "ruleTopCripplesPlacingByVirtualHeader")
            .ForEachExt(x => { x.ReadOnly = !isSettingsActive; });

          // The blanket unlock above leaves mutually exclusive pairs both editable, so the
          // dependent rules are re-run to restore their locks. Here e has already passed the
          // ReadOnly check.
          if (isSettingsActive)
          {
            PropertyChangedCoOpInfo(_ruleParameters.FindParameter("TopCrippleDistributeBySpacing_Rule"),
              e);
            PropertyChangedCoOpInfo(_ruleParameters.FindParameter("CrippleSpacingType_Rule"), e);
            PropertyChangedCoOpInfo(_ruleParameters.FindParameter("TopCripplePlaceDiagonal_Rule"), e);
          }
        }
      }
    }
    catch
    {
    }
  }
}
