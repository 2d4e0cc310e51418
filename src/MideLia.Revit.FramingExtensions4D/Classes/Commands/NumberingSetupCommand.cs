using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Job 6: opens the numbering setup window, which decides how frame members are sorted,
    /// marked and numbered when a host is framed.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class NumberingSetupCommand : FramingCommandBase
    {
        protected override string Caption => "Numbering Setup";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            return ShowWindow(uiDoc.Application, Caption);
        }

        /// <summary>
        /// Kept apart, and not inlined, so that the command loads where the window's WPF types
        /// can't.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Result ShowWindow(UIApplication uiApp, string caption)
        {
            return NumberingSetupView.ShowForm(uiApp, caption) == true ? Result.Succeeded : Result.Cancelled;
        }
    }
}
