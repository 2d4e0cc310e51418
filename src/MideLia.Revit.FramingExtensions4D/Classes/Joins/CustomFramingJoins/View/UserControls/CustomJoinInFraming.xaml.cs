/*
 * Shows one custom connection's configuration in a grid beside a join preview. The flow starts
 * when the configuration combo box selection changes: the handler re-reads DataContext as the
 * connection and converts the chosen configuration into its typed Definition. It then rebuilds the
 * preview data and re-attaches weak PropertyChanged handlers to the Definition, to each item's
 * JoinItemDefinition and to the Items collection. `_unsubscribeActions` holds one detach action
 * per attached handler and is drained before every re-subscription. A "Position" change makes the
 * other items raise "AllignType", and any Definition change also rebuilds the preview.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.WPFStyles.EventsHandlers;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public partial class CustomJoinInFraming : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field, written by the property setter and also directly from DataContext in the
        /// combo box handler, which then raises the change itself.
        /// </summary>
        private CustomConnectionBase _customConnectionWithTypes;
        /// <summary>
        /// One action per weak handler attached in ComboboxConfigurationsSelectedItemChanged; each
        /// captures the exact object it subscribed to.
        /// </summary>
        private readonly List<System.Action> _unsubscribeActions = new List<System.Action>();
        public CustomJoinInFraming()
        {
            InitializeComponent();
        }

        public CustomConnectionBase CustomConnectionWithTypes
        {
            get { return _customConnectionWithTypes; }
            set { _customConnectionWithTypes = value; OnPropertyChanged("CustomConnectionWithTypes"); }
        }
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {

            // Headers are 1-based row numbers, so the row at index 0 shows "1".
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();

            try
            {
                // Insertions and deletions shift indexes, so every realized row is renumbered;
                // virtualized rows return a null container and are skipped until they load.
                for (int i = 0; i < dg.Items.Count; ++i)
                {
                    DataGridRow dr = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(i);
                    if (dr != null) { dr.Header = (dr.GetIndex() + 1).ToString(); }
                }
            }

            catch { }
        }
        private void ComboboxConfigurationsSelectedItemChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // If DataContext is not a CustomConnectionBase this is null, a later member access
                // throws, and the outer catch ends the handler silently.
                _customConnectionWithTypes = DataContext as CustomConnectionBase;
                OnPropertyChanged("CustomConnectionWithTypes");

                var usercontrol = comboBoxConfigurations.SelectedItem as CustomConnectionBaseBase;


                // A selection whose GUID is "-1" leaves the Definition unconverted, but the
                // preview and handler subscriptions below are still refreshed.
                if (usercontrol != null && usercontrol.GUID != "-1")
                {
                    CustomConnectionWithTypes.Definition =
                        CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(usercontrol, CustomConnectionWithTypes.Definition, CustomConnectionWithTypes.UiData.AllAvailableTypes);
                    // The definition calls this when its configuration list changes, so UiData
                    // re-notifies "AllAvailableConfigurations" and bound lists reload.
                    CustomConnectionWithTypes.Definition.RaiseConfigurationListChangedEvent = new MideLia.Revit.WPFStyles.EventsHandlers.WeakAction.WeakAction(()=>
                        {
                            CustomConnectionWithTypes.UiData.OnPropertyChanged("AllAvailableConfigurations");
                        }, false);
                }
                // Runs on every selection change, whether or not a conversion happened above.
                GeneratePreviewData();


                if (_customConnectionWithTypes != null)
                {
                    // Old handlers are detached first so that repeated selection changes do not
                    // stack duplicate handlers, which would otherwise fire several times per
                    // change.
                    foreach (var unsubscribe in _unsubscribeActions)
                    {
                        unsubscribe();
                    }
                    _unsubscribeActions.Clear();

                    // Copied to locals so that each detach lambda removes the handler from the
                    // instance it was added to, even if Definition is later replaced.
                    var definition = _customConnectionWithTypes.Definition;
                    var definitionHandler =
                        EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(OnCustomConnectionChanged, action => { _customConnectionWithTypes.Definition.PropertyChanged -= OnCustomConnectionChanged; });
                    definition.PropertyChanged += definitionHandler;
                    _unsubscribeActions.Add(() => { definition.PropertyChanged -= definitionHandler; });

                    // Item-level changes reach only IsPossitionsValid, which acts on "Position"
                    // alone.
                    foreach (var item in definition.Items)
                    {
                        var itemDefinition = item.JoinItemDefinition;
                        var itemHandler =
                            EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(IsPossitionsValid, action => { item.JoinItemDefinition.PropertyChanged -= IsPossitionsValid; });
                        itemDefinition.PropertyChanged += itemHandler;
                        _unsubscribeActions.Add(() => { itemDefinition.PropertyChanged -= itemHandler; });

                    }
                    // Collection-level PropertyChanged notifications go through the same
                    // "Position" filter.
                    var items = definition.Items;
                    var itemsHandler =
                        EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(IsPossitionsValid, action => { _customConnectionWithTypes.Definition.Items.PropertyChanged -= IsPossitionsValid; });
                    items.PropertyChanged += itemsHandler;
                    _unsubscribeActions.Add(() => { items.PropertyChanged -= itemsHandler; });
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Fires for any Definition property: first the position check, which ignores everything
        /// but "Position", then a full preview rebuild.
        /// </summary>
        private void OnCustomConnectionChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            
            
            IsPossitionsValid(sender, propertyChangedEventArgs);
            GeneratePreviewData();
            
        }
        /// <summary>
        /// Raises "AllignType" on every item except the sender, compared by reference. For example,
        /// with three items where item 1 moves, items 0 and 2 notify. When the sender is not an
        /// ItemInJoinVm, such as the Items collection, o is null and all items notify.
        /// </summary>
        private void IsPossitionsValid(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            try
            {
                if (propertyChangedEventArgs.PropertyName != "Position")
                {
                    return;
                }

                
                var cConfigurationBase = CustomConnectionWithTypes.Definition;
                

                if (cConfigurationBase != null)
                {
                    var o = sender as ItemInJoinVm;

                    for (int i = 0; i < cConfigurationBase.Items.Count; i++)
                    {
                        var cObject = cConfigurationBase.Items[i].JoinItemDefinition;

                        if (!ReferenceEquals(cObject, o))
                        {
                            cObject.OnPropertyChanged("AllignType");
                        }

                    }
                }
            }
            catch
            {
            }
        }
        private void GeneratePreviewData()
        {
            // Cleared before reassignment, so PreviewData never keeps the previous result if the
            // converter throws.
            CustomConnectionWithTypes.UiData.PreviewData = null;
            CustomConnectionWithTypes.UiData.PreviewData = CustomConnectionToConnectionWithTypesConverter.ConvertToTypeConfiguration(CustomConnectionWithTypes.Definition);
            OnPropertyChanged("CustomConnectionWithTypes");
            try
            {
                // JoinType is set before DataContext, so a redraw triggered by the new data
                // already uses the current join identity.
                joinPreviewControl.JoinType = CustomConnectionWithTypes.UiData.Identity;
                joinPreviewControl.DataContext = CustomConnectionWithTypes.UiData.PreviewData;
            }
            catch
            {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so a handler removed between the null check and the call cannot
            // cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
