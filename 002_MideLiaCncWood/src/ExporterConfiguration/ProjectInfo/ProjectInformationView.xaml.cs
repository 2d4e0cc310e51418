namespace MideLia.CncWood.ExporterConfiguration.ProjectInfo
{
    using System.Windows;
    using System.Windows.Controls;

    using MideLia.GeometryAnalyzer.GA;

    public partial class ProjectInformationView : UserControl
    {
        /// <summary>
        /// Code-behind only builds the XAML; the three combo boxes have no items or handlers here,
        /// so their contents must come from outside this class.
        /// </summary>
        public ProjectInformationView()
        {
            this.InitializeComponent();
        }
    }
}
