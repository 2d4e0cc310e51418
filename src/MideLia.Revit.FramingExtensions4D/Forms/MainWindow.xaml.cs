using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions.EnumerationExtension;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The framing configuration window: the saved configurations on top (ConfiogurationControl:
    /// the list with Save, Save As, Rename and Delete; with the configuration type and material
    /// it is bound with), the tabs of the bound configuration, a preview of the chosen member
    /// type, the mark settings (Marks), and OK/Cancel. The configuration managers fill cbConfigs
    /// and bind the chosen configuration with BindCurrentConfig (a framing configuration gets its
    /// tabs from CreateTabs, and is bound with its own type, an opening one from CreateOpeningTabs;
    /// with none chosen there are no tabs);
    /// a bound configuration is told to the
    /// ConfigurationChanged (framing) or OpenningConfigurationChanged (others) listener, which
    /// checks it for types missing in the project.
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        private ImageSource _imageTypePreview;
        private MarkConfig _markConf;

        // What the configuration shown now was bound with; a new choice in cbConfigs is bound
        // the same way.
        private StructuralMaterialType _materialType;
        private TypesFilter _typesFilter;
        private bool? _extendEndsEnabled;
        private ConfigurationType _configType;
        private bool _choosingMaterial;

        public MainWindow()
        {
            InitializeComponent();
            cbMaterialType.ItemsSource = Members(typeof(StructuralMaterialType));
            cbConfigType.ItemsSource = Members(typeof(ConfigurationType));
            cbConfigs.DisplayMemberPath = "ConfigurationName";
            cbConfigs.SelectionChanged += cbConfigs_SelectionChanged;
            // A material the user chooses reloads the opening managers' list for it (CC.RefreshControls).
            cbMaterialType.SelectionChanged += (s, e) =>
            {
                if (!_choosingMaterial)
                {
                    WPF?.CC?.RefreshControls((StructuralMaterialType)((EnumerationMember)cbMaterialType.SelectedItem).Value);
                }
            };
            buttonOk.Click += (s, e) => CloseWith(true);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The values of an enumeration as a combo box offers them.
        /// </summary>
        private static List<EnumerationMember> Members(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<object>()
                .Select(x => new EnumerationMember { Value = x, Description = x.ToString() })
                .ToList();
        }

        /// <summary>
        /// Selects the combo box's member of the value.
        /// </summary>
        private static void Choose(ComboBox box, object value)
        {
            box.SelectedItem = (box.ItemsSource as System.Collections.IEnumerable)?
                .OfType<EnumerationMember>()
                .FirstOrDefault(x => Equals(x.Value, value));
        }

        /// <summary>
        /// The tabs of the bound configuration.
        /// </summary>
        public DefaultFrameInfoWPF WPF { get; set; }

        /// <summary>
        /// Builds the tabs of a framing configuration when it is bound (set by the framing
        /// configuration window; the item dialogs set WPF themselves).
        /// </summary>
        public Func<FrameConfigurationInfo, DefaultFrameInfoWPF> CreateTabs { get; set; }

        /// <summary>
        /// Builds the tabs of an opening or joined opening configuration when it is bound, with the
        /// material, types filter, extend-ends switch and configuration type it is bound with (set
        /// by the opening configuration window).
        /// </summary>
        public Func<IXmlConfigurationBase, StructuralMaterialType, TypesFilter, bool, ConfigurationType, DefaultFrameInfoWPF> CreateOpeningTabs { get; set; }

        /// <summary>
        /// The saved configurations: the combo box of the configuration row (configurationControl).
        /// </summary>
        public ComboBox cbConfigs => configurationControl.cbConfigs;

        /// <summary>
        /// The mark settings of the bound configuration's type, shown under Marks.
        /// </summary>
        public MarkConfig MarkConf
        {
            get { return _markConf; }
            set
            {
                _markConf = value;
                expanderMarks.Content = value == null ? null : new ElementMarkControl(value);
                expanderMarks.Visibility = value == null ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// The picture of the member type chosen last.
        /// </summary>
        public ImageSource ImageTypePreview
        {
            get { return _imageTypePreview; }
            set
            {
                _imageTypePreview = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ImageTypePreview)));
            }
        }

        /// <summary>
        /// Told of each framing configuration bound.
        /// </summary>
        public Action<FrameConfigurationInfo> ConfigurationChanged { get; set; }

        /// <summary>
        /// Told of each other configuration (opening, joined opening) bound.
        /// </summary>
        public Action<IXmlConfigurationBase> OpenningConfigurationChanged { get; set; }

        /// <summary>
        /// Shows configBase: shows the tabs of WPF (built anew by CreateTabs for a framing
        /// configuration, by CreateOpeningTabs for an opening one, none without one), selects its
        /// type and material (for a framing configuration the material of the tool state its tabs
        /// were built with), and tells the listener of its kind.
        /// </summary>
        public void BindCurrentConfig(IXmlConfigurationBase configBase, StructuralMaterialType materialType,
            TypesFilter typesFilter, bool? extendEndsEnabled, ConfigurationType ct)
        {
            _materialType = materialType;
            _typesFilter = typesFilter;
            _extendEndsEnabled = extendEndsEnabled;
            _configType = ct;

            var frameConfiguration = configBase as FrameConfigurationInfo;
            if (CreateTabs != null)
            {
                WPF = frameConfiguration == null ? null : CreateTabs(frameConfiguration);
                if (frameConfiguration != null)
                {
                    materialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();
                }
            }
            else if (CreateOpeningTabs != null)
            {
                WPF = configBase == null ? null : CreateOpeningTabs(configBase, materialType, typesFilter, extendEndsEnabled ?? GLOBAL_STATE.IsWoodTool(), ct);
            }
            _choosingMaterial = true;
            Choose(cbMaterialType, materialType);
            _choosingMaterial = false;
            Choose(cbConfigType, ct);
            tabs.ItemsSource = WPF?.TreeTabs;
            if (tabs.Items.Count > 0 && tabs.SelectedIndex < 0)
            {
                tabs.SelectedIndex = 0;
            }

            if (frameConfiguration != null)
            {
                ConfigurationChanged?.Invoke(frameConfiguration);
            }
            else if (configBase != null)
            {
                OpenningConfigurationChanged?.Invoke(configBase);
            }
        }

        /// <summary>
        /// Binds the configuration chosen in cbConfigs again (whatever sender is), with what the
        /// last configuration was bound with; a framing configuration with its own type. With
        /// none chosen (the last one deleted), the framing window is left without tabs.
        /// </summary>
        public void cbConfigs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var chosen = cbConfigs.SelectedItem as IXmlConfigurationBase;
            var frameConfiguration = chosen as FrameConfigurationInfo;
            if (chosen != null || CreateTabs != null)
            {
                BindCurrentConfig(chosen, _materialType, _typesFilter, _extendEndsEnabled,
                    frameConfiguration != null && CreateTabs != null ? frameConfiguration.DefaultCommonFramingSettings.ConfigType : _configType);
            }
        }

        private void CloseWith(bool result)
        {
            try
            {
                DialogResult = result;
            }
            catch (InvalidOperationException)
            {
                Close();
            }
        }
    }
}
