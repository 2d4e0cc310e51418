using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.WPFStyles.Base;
using static MideLia.WorkshopDrawings.TextNote;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// A measure rule for editing: its name, whether it is point based, and its tabs; changes go
    /// to the model at once. The text-note settings shown for the rule are held here, the rule
    /// model having no place for them.
    /// </summary>
    public class MeasureRuleWrapper : ViewModelBase
    {
        public MeasureRuleWrapper(MeasureRule model)
        {
            Model = model;
            MeasureDetails = model.MeasureDetails.Select(md => new MeasureDetailsWrapper(md)).ToList();
            GeneralTextNoteSettings = new TextNoteGeneralSettings();
        }

        public MeasureRule Model { get; private set; }

        public string Name
        {
            get { return Model.Name; }
            set { Model.Name = value; OnPropertyChanged(); }
        }

        public bool IsPointBased
        {
            get { return Model.IsPointBased; }
        }

        public List<MeasureDetailsWrapper> MeasureDetails { get; private set; }

        public TextNoteGeneralSettings GeneralTextNoteSettings { get; private set; }
    }
}
