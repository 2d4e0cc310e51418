/*
 * Extends the rule parameter contract with a group name and a handler whose signature matches the
 * WinForms DataGridView CellValueChanged event.
 */
using System.Windows.Forms;
using MideLia.Revit.Extentions.Common.Serializations.RuleParameters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public interface IRuleParameterProviderExtended:IRuleParameterProvider
    {
        void CellValueChanged(object sender, DataGridViewCellEventArgs e);
        string GroupName { get; set; }
    }
}
