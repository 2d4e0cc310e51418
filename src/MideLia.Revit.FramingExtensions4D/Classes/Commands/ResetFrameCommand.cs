using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 2: gives the picked frames the default configuration again.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class ResetFrameCommand : FramingCommandBase
    {
        protected override string Caption => "Reset Frame to Default";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return new DefaultFrameSettignsApplyer(uiDoc).ChangeWallFramingToDefault();
        }
    }
}
