using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Settings of the vertical studs of a frame: their type (from the base), the stud spacing
    /// (SPLM), the gap the layout starts from (Spacing), the first and last gaps (DGL1, DGR1) and
    /// how the spacing is spread (StudSpacingType), whether the studs follow the project grid,
    /// and the stud block (a custom connection) used where studs are grouped. The grid rows are
    /// named "SPLM", "SPACING", "DGL1" and "DGR1" (without group prefix, as the frame window reads
    /// them so). Lengths are in feet. The rows are a tab of the configuration window.
    /// </summary>
    public class VerticalStudsFrameInfo : StudGroupFrameInfoBase, IRuleParameterExtendedProvider
    {
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public VerticalStudsFrameInfo()
        {
            GroupName = "Vertical Studs";
            StudsType = StudType.VerticalStud;
        }

        public double SPLM { get; set; } = 400 / 304.8;

        public double Spacing { get; set; }

        public double DGL1 { get; set; }

        public double DGR1 { get; set; }

        public SpacingType StudSpacingType { get; set; } = SpacingType.Start;

        /// <summary>
        /// The first and the last gap are the same.
        /// </summary>
        public bool SameStartEndOffset { get; set; }

        /// <summary>
        /// The studs are laid out on the lines of the project grid.
        /// </summary>
        public bool AllignWithGrid { get; set; }

        /// <summary>
        /// The stud block used where studs are grouped (e.g. under point loads).
        /// </summary>
        public CustomConnectionBase Block { get; set; }

        /// <summary>
        /// The member types of the document the window lists (runtime only).
        /// </summary>
        [XmlIgnore]
        public BeamTypesCahce MaterialClassTypes { get; set; }

        /// <summary>
        /// The tab is shown in the configuration tree (runtime only).
        /// </summary>
        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlIgnore]
        public string TAG { get; set; } = string.Empty;

        [XmlIgnore]
        public string DisplayName { get; set; } = FramingLocalizationUtils.GetString("globalCaptionVerticalStuds", "Vertical studs");

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set => _ruleParameters = value;
        }

        /// <summary>
        /// Builds the rows: the type rows, then the spacing, gaps, spacing type, same start and
        /// end gap and the grid alignment.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, string groupIdent, BeamTypesCahce beamCache,
            TypesFilter typesFilter, ConfigurationType ct)
        {
            MaterialClassTypes = beamCache;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            CreateRuleParametersBASE(_ruleParameters, doc, lengthFormat, groupIdent, beamCache, typesFilter, ct);

            _ruleParameters.Add(LengthRule(doc, "SPLM", groupIdent + FramingLocalizationUtils.GetString("globalCaptionSPLM", "Stud spacing"), SPLM));
            _ruleParameters.Add(LengthRule(doc, "SPACING", groupIdent + FramingLocalizationUtils.GetString("globalCaptionSpacing", "Start gap"), Spacing));
            _ruleParameters.Add(LengthRule(doc, "DGL1", groupIdent + FramingLocalizationUtils.GetString("globalCaptionDGL1", "First gap"), DGL1));
            _ruleParameters.Add(LengthRule(doc, "DGR1", groupIdent + FramingLocalizationUtils.GetString("globalCaptionDGR1", "Last gap"), DGR1));

            var spacingType = new RuleParameterExtended
            {
                Group = GroupName,
                Name = GroupName + "ruleStudSpacingType",
                Caption = groupIdent + FramingLocalizationUtils.GetString("globalCaptionStudSpacingType", "Spacing"),
                ValueString = Enum.GetName(typeof(SpacingType), StudSpacingType)
            };
            foreach (SpacingType value in Enum.GetValues(typeof(SpacingType)))
            {
                spacingType.AddKeyValue(Enum.GetName(typeof(SpacingType), value), EnumHellper.GetDescription(value));
            }
            spacingType.SetDataType(typeof(string));
            _ruleParameters.Add(spacingType);

            var same = RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleSameStartEndOffset",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionSameStartEndOffset", "Same first and last gap"),
                SameStartEndOffset, true);
            same.Group = GroupName;
            _ruleParameters.Add(same);

            var grid = RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleAllignWithGrid",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionAllignWithGrid", "Align with grid"),
                AllignWithGrid, GLOBAL_STATE.IsWall() || GLOBAL_SETTINGS.OPEN_ALL_TREE);
            grid.Group = GroupName;
            _ruleParameters.Add(grid);
        }

        /// <summary>
        /// Reads the rows back; missing rows leave their value.
        /// </summary>
        public new void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParametersBASE(_ruleParameters, doc, true);
            SPLM = ReadLength(doc, "SPLM", SPLM);
            Spacing = ReadLength(doc, "SPACING", Spacing);
            DGL1 = ReadLength(doc, "DGL1", DGL1);
            DGR1 = ReadLength(doc, "DGR1", DGR1);
            StudSpacingType = _ruleParameters.UpdateEnum(GroupName + "ruleStudSpacingType", StudSpacingType);
            SameStartEndOffset = _ruleParameters.UpdateBoolean(GroupName + "ruleSameStartEndOffset", SameStartEndOffset);
            AllignWithGrid = _ruleParameters.UpdateBoolean(GroupName + "ruleAllignWithGrid", AllignWithGrid);
            if (SameStartEndOffset)
            {
                DGR1 = DGL1;
            }
        }

        private RuleParameterExtended LengthRule(Document doc, string name, string caption, double value)
        {
            return new RuleParameterExtended(doc, name, caption, UnitType.UT_Length, value, "", true, false, GroupName)
            {
                ValidationCallback = WPFStyles.ObservableCollections.Validator.ValidateDouble
            };
        }

        private double ReadLength(Document doc, string name, double current)
        {
            var rule = _ruleParameters.FindParameter(name);
            return rule == null ? current : rule.GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, current);
        }
    }
}
