/*
 * Contract for a WPF window that refreshes its controls for a structural material type and handles
 * save, save-as, rename and delete clicks.
 */
using System.Windows;
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public interface TemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        void RefreshControls(StructuralMaterialType mt);
        /// <summary>
        /// These handlers use the WPF RoutedEventArgs signature, so they can be attached directly
        /// to button Click events.
        /// </summary>
        void btSave_Click(object sender, RoutedEventArgs e);
        void btSaveAs_Click(object sender, RoutedEventArgs e);
        void btRename_Click(object sender, RoutedEventArgs e);
        void btDelete_Click(object sender, RoutedEventArgs e);
    }
}
