namespace MideLia.CncWood.ExporterConfiguration.ProjectInfo
{
    using System.Windows;
    using System.Windows.Controls;

    using MideLia.GeometryAnalyzer.GA;
    using MideLia.Revit.FramingExtensions4D.GA;

    public partial class ProjectInformationView : UserControl
    {
        /// <summary>
        /// Code-behind only builds the XAML; the three combo boxes are bound to the project
        /// information settings (ProjectInfoConfig) of the shown configuration.
        /// </summary>
        public ProjectInformationView()
        {
            this.InitializeComponent();
        }
    }
}
