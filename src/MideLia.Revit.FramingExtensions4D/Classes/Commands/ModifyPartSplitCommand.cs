using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 4: splits one picked sheathing part again with its split configuration, edited in the
    /// part or sheathing configuration window first (the split after framing runs with the Frame
    /// button).
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ModifyPartSplitCommand : FramingCommandBase
    {
        protected override string Caption => "Modify Part Split";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return new ModifyPartSplit(uiDoc).PromptToModifyPartSplit();
        }
    }
}
