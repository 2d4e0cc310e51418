/*
 * Code-behind for the numbering setup tab template resource dictionary. This part of the partial
 * class adds nothing beyond an empty constructor.
 */
using System.Windows;
using System.Windows.Controls;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel;
using MideLia.Utilities.IEnumerbleExtensions;
using MideLia.Common.UI;
using MideLia.Utilities.AppDomainUtils;


namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    /// <summary>
    /// Interaction logic for NumberingSetupTabTemplates.xaml
    /// </summary>
    public partial class NumberingSetupTabTemplates : ResourceDictionary
    {
        public NumberingSetupTabTemplates()
        {
        }
    }
}
