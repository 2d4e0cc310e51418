using System.Collections.Generic;
using System.Windows;

namespace MideLia.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// Opens a configuration window once: showers made with the id of a window that is still
    /// open get that window (WasAlreadyOpened, and the window is brought to the front) instead of
    /// a second one. OK saves the current configuration (unless saveConfigToDiskOnOkClick is
    /// false) and closes the window with true; Cancel closes it with false.
    /// </summary>
    public class TMainWindow2Shower<TWindowVM> where TWindowVM : class
    {
        private static readonly Dictionary<string, TreeConfigMainWindow> OpenWindows =
            new Dictionary<string, TreeConfigMainWindow>();

        private readonly string _windowId;
        private readonly bool _saveConfigToDiskOnOkClick;

        public TMainWindow2Shower(string windowId, bool saveConfigToDiskOnOkClick = true)
        {
            _windowId = windowId ?? string.Empty;
            _saveConfigToDiskOnOkClick = saveConfigToDiskOnOkClick;

            TreeConfigMainWindow open;
            if (OpenWindows.TryGetValue(_windowId, out open) && open.IsLoaded)
            {
                WasAlreadyOpened = true;
                Form = open;
                open.Activate();
                return;
            }

            Form = new TreeConfigMainWindow();
            OpenWindows[_windowId] = Form;
            Form.Closed += (sender, e) =>
            {
                TreeConfigMainWindow registered;
                if (OpenWindows.TryGetValue(_windowId, out registered) && registered == sender)
                {
                    OpenWindows.Remove(_windowId);
                }
            };
            Form.buttonOk.Click += OnOk;
            Form.buttonCancel.Click += OnCancel;
        }

        /// <summary>
        /// True when a window of the same id was open already; Form is then that window.
        /// </summary>
        public bool WasAlreadyOpened { get; set; }

        public TreeConfigMainWindow Form { get; }

        /// <summary>
        /// Keeps the configurations the window shows.
        /// </summary>
        public IGenericConfigManager<TWindowVM> ConfigManager { get; set; }

        /// <summary>
        /// Shows only the tabs: the tree column is closed and can't be opened.
        /// </summary>
        public void HideTreeView()
        {
            Form.grid.ColumnDefinitions[0].Width = new GridLength(0);
            Form.GridSplitter.IsEnabled = false;
            Form.GridSplitter.Visibility = Visibility.Collapsed;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            if (_saveConfigToDiskOnOkClick)
            {
                ConfigManager?.SaveCurrentConfig();
            }
            CloseWith(true);
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            CloseWith(false);
        }

        private void CloseWith(bool result)
        {
            try
            {
                // Closes a window shown with ShowDialog, which returns result.
                Form.DialogResult = result;
            }
            catch (System.InvalidOperationException)
            {
                // The window was shown with Show.
                Form.Close();
            }
        }
    }
}
