/*
 * Provides the window for editing an export configuration of the current Revit document. The
 * UIApplication constructor builds the document container and a config manager tied to the
 * persistence control. BindCurrentConfig prepares a configuration against the document and makes
 * it the DataContext. Save requires both project-info parameters, copies the file-naming edits
 * back into the configuration, saves it as the default and closes the window.
 */
using MideLia.ElementExtentions;
using MideLia.CncUtils.Model;
using MideLia.CommonControls;
using System.Windows;
using System.Text;
using MideLia.Common.Control;
using MideLia.CncUtils.CommandConfiguration;
using MideLia.Revit.WPFStyles;

using MideLia.CncWood.WpfHelpers;
using MideLia.CncWood.LicenceCheck;
using MideLia.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace MideLia.CncWood.ExporterConfiguration
{
	public partial class MainExportConfigurationWindow : Window, IRebindDataWindow<ExportConfiguration>
	{
		private ExportConfigManager _persistanceConfigManager { get; set; }
		public DocumentContainer DocH { get; set; }
		public MainExportConfigurationWindow()
		{
			CommonControlsHack c = new CommonControlsHack();
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor so the XAML controls exist before ParentWindow
		/// is set on the persistence control, and DocH is created first because the manager
		/// receives it.
		/// </summary>
		public MainExportConfigurationWindow(Autodesk.Revit.UI.UIApplication uiApp) : this()
		{
			this.DocH = new DocumentContainer(uiApp);
			this.ExportConfigPersistanceControl.ParentWindow = this;
			this._persistanceConfigManager = new ExportConfigManager(ExportConfigPersistanceControl, DocH);
		}

		private void buttonSave_Click(object sender, RoutedEventArgs e)
		{
			var config = DataContext as ExportConfiguration;
			// A DataContext that is not an ExportConfiguration gives a null config and so falls
			// through to the message.
			if (config?.ProjectInfo.ProjectNameParameter != null && config?.ProjectInfo.ObjectNumberParameter != null)
			{
				// Naming edits live in the view model built in BindCurrentConfig until they are
				// copied back here, before saving.
				config.FileNamingConfig = config.FileNamingVm.FileNamig;
				this._persistanceConfigManager.SaveAndSetDefaultConfig();
				this.Close();
			}
			else
			{
				MessageBox.Show(Ac.Mui.Localization.GetString(Core.SawType == CncType.KapLines ? "messagePleaseSelectParameters" : "messagePleaseSelectParametersGeneral"), Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
			}

		}

		private void buttonClose_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		public void BindCurrentConfig(ExportConfiguration config)
		{
			try
			{
				config.DocH = this.DocH;
				config.ProjectInfo.FillAvailableParametersFromProjectInfo(this.DocH.Doc);
				// Clearing the DataContext first makes the later assignment refresh the bindings
				// even when the same object comes back.
				this.DataContext = null;
				// The returned object is used from here on, so everything after this line is set
				// on what ManageConfigBySaw gives back.
				config = ExportConfiguration.ManageConfigBySaw(config);
				config.AssemblyStationConfig.Doc = this.DocH.Doc;
				config.AssemblyStationConfig.FillAvailableFileJoinedFileNameParameters(this.DocH.Doc);
				config.FrameElementsConfig.Doc = this.DocH.Doc;
				config.FrameElementsConfig.FillAvailableParametersForElementsFileSeparation(this.DocH.Doc);
				config.FileNamingVm = new CncUtils.Model.FileNamimg.FileNamingViewModel(config.FileNamingConfig, new FileNamings.NamePrefixesProviderCnc());
				this.DataContext = config;
			}
			catch
			{
			}
		}

	}
}
