using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.WPFStyles.Base;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// A configuration for the selection list and the tree: its name and its rules, wrapped once
    /// per configuration so the tree keeps the same rule objects while it is shown.
    /// </summary>
    public class MeasureConfigurationWrapper : ViewModelBase
    {
        private List<MeasureRuleWrapper> _rules;

        public MeasureConfigurationWrapper(MeasureConfiguration model, bool displayFullTextNoteSetting)
        {
            Model = model;
            DisplayFullTextNoteSetting = displayFullTextNoteSetting;
        }

        public MeasureConfiguration Model { get; private set; }

        public bool DisplayFullTextNoteSetting { get; private set; }

        public string Name
        {
            get { return Model.Name; }
            set { Model.Name = value; OnPropertyChanged(); OnPropertyChanged(nameof(ConfigurationName)); }
        }

        /// <summary>
        /// The name as the configuration window's list shows it (its ConfigurationItemTemplate).
        /// </summary>
        public string ConfigurationName
        {
            get { return Model.Name; }
        }

        /// <summary>
        /// The rules in their order in the model; wrapped again when the model's list was
        /// replaced (e.g. by the tree order being saved into it).
        /// </summary>
        public List<MeasureRuleWrapper> Rules
        {
            get
            {
                if (_rules == null || _rules.Count != Model.Rules.Count || _rules.Where((r, i) => r.Model != Model.Rules[i]).Any())
                {
                    _rules = Model.Rules.Select(r => new MeasureRuleWrapper(r)).ToList();
                }

                return _rules;
            }
        }
    }
}
