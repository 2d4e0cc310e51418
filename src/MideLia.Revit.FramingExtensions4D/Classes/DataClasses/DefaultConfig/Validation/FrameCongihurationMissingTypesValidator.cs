/*
 * Reacts to frame and opening configuration changes on the main window by reporting missing types
 * for any invalid configuration. It filters the shared static
 * FramingMissingTypesErrorLoger.LogItems down to the entries whose FramingUid matches the
 * configuration's GUID. It labels each entry with the tab and rule group where its type appears,
 * then shows a report form whose two buttons either load families from the library or build the
 * types, and then close the window. When no entries match, it marks the configuration valid, drops
 * its entries from the shared log and re-runs the window's selection handler.
 * _currentConfigurationLogItems carries the entries last reported from the report methods to the
 * button handlers.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.ElementExtentions.Json;
using MideLia.ElementUtils.ReflectionUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Library;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using MideLia.Revit.WPFStyles.EventsHandlers.WeakAction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MideLia.Revit.Extentions.Extensions.Doc;
using MideLia.Revit.Extentions.InsertElements;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Repository.Configuration;
using static System.String;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation
{
    public class FrameCongihurationMissingTypesValidator
    {
        private readonly MainWindow _form;
        private readonly Lazy<LoadMissingTypesFromLibraryService> _familyLoader;
        private readonly BuildMissingTypesService _typesBuilder;
        private readonly WeakAction _closeParentForm;
        /// <summary>
        /// Entries for the configuration most recently shown in a report; both button handlers act
        /// on this list, and it starts empty.
        /// </summary>
        public List<AssemblyErrorLogItemFraming> _currentConfigurationLogItems = new List<AssemblyErrorLogItemFraming>();


        /// <summary>
        /// Assigns the window's ConfigurationChanged and OpenningConfigurationChanged delegates,
        /// replacing whatever they held before. The family loader is lazy, so
        /// GlobalTransaction.Transaction is read only when Load is first clicked, not at
        /// construction.
        /// </summary>
        public FrameCongihurationMissingTypesValidator(
            MainWindow form, Document doc, WeakAction closeParentForm = null)
        {
            _closeParentForm = closeParentForm;
            _form = form;
            _form.ConfigurationChanged = FrameConfigurationChanged;
            _form.OpenningConfigurationChanged = OpeningConfigurationChanged;
            _familyLoader = new Lazy<LoadMissingTypesFromLibraryService>(
                () => new LoadMissingTypesFromLibraryService(doc, GlobalTransaction.Transaction));
            _typesBuilder = new BuildMissingTypesService(doc);
        }

        private void FrameConfigurationChanged(FrameConfigurationInfo config)
        {
            try
            {
                // A null or already valid configuration falls to the else branch, which closes the
                // report form that GetForm returns for an empty name.
                if (config != null && !config.IsValid)
                {
                    if (config is FrameConfigurationInfo frameConfigurationInfo)
                    {
                        var logItemAll = FramingMissingTypesErrorLoger.LogItems.Where(x => x != null).ToList();
                        // Null entries are removed first so that the FramingUid comparison never
                        // dereferences null; logItem is a new list, separate from the shared one.
                        var logItem = logItemAll.Where(x => x.FramingUid == config.GUID).ToList();
                        var logItemAllCount = logItem.Count;
                        var logItemCount = logItem.Count;
                        var itemCount = logItem.Count;
                        // With no matching entries the configuration is treated as fixed: its
                        // report form is closed, it is flagged valid, its entries are removed from
                        // the shared log, and the window's selection-changed handler is invoked
                        // directly with a new ComboBox and null event args.
                        if (itemCount == 0)
                        {
                            FramingMissingTypesErrorLoger.GetForm("").Close();
                            config.IsValid = true;
                            FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                            _form.cbConfigs_SelectionChanged(new System.Windows.Controls.ComboBox(), null);
                            return;
                        }

                        // Walks every tab and every rule parameter provider in it, collecting
                        // their CommonTypeInfoBase properties. An entry's LocationOnForm becomes
                        // "tab name -> provider display name", for example "Walls -> Top Plate",
                        // when its type is found in that list both by Equals and by ==.
                        foreach (var item in _form.WPF.TreeTabs)
                        {
                            foreach (var item2 in item.RuleParamProvider)
                            {
                                var list = item2.FindPropertiesOfTypeFramingMissingTypesReport<CommonTypeInfoBase>();
                                if (list.Count > 0)
                                {
                                    foreach (var logItem1 in logItem)
                                    {
                                        if (logItem1.TypeInfo != null)
                                        {
                                            CommonTypeInfoBase v = list.Find(x => x.Equals(logItem1.TypeInfo));
                                            CommonTypeInfoBase v1 = list.Find(x => x == logItem1.TypeInfo);
                                            if (v != null && v1 != null)
                                            {
                                                logItem1.LocationOnForm = item.Name + " -> " + item2.DisplayName;
                                            }
                                        }

                                        // TypeInfo2 is checked after TypeInfo and later providers
                                        // after earlier ones, so the last match found overwrites
                                        // any earlier LocationOnForm.
                                        if (logItem1.TypeInfo2 != null)
                                        {
                                            CommonTypeInfoBase v = list.Find(x => x.Equals(logItem1.TypeInfo2));
                                            CommonTypeInfoBase v1 = list.Find(x => x == logItem1.TypeInfo2);
                                            if (v != null && v1 != null)
                                            {
                                                logItem1.LocationOnForm = item.Name + " -> " + item2.DisplayName;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The shared static log is temporarily replaced by the filtered list while
                        // the report form is built and shown, and the original list object is put
                        // back afterwards, so entries for other configurations survive.
                        var backupFramingMissingTypesLoger = FramingMissingTypesErrorLoger.LogItems;
                        FramingMissingTypesErrorLoger.LogItems = logItem;
                        // Stored so the Load Families and Build Types handlers work on exactly the
                        // entries listed in this report.
                        _currentConfigurationLogItems = logItem;
                        var frm = FramingMissingTypesErrorLoger.GetForm(config.ConfigurationName, _form);
                        frm.buttonLoadFamilies.Click += ButtonLoadFamiliesOnClick;
                        frm.buttonBuildTypes.Click += ButtonBuildTypesOnClick;
                        // Passes a callback that re-runs this method with the same configuration,
                        // together with the window and the form built above.
                        FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName,
                            () => FrameConfigurationChanged(config), frm);
                        FramingMissingTypesErrorLoger.LogItems = backupFramingMissingTypesLoger;
                    }
                }
                else
                {
                    FramingMissingTypesErrorLoger.GetForm("").Close();
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Loads the missing families for the last reported entries, creating the loader on first
        /// use, then closes the main window and runs the optional close-parent action. If Load
        /// throws, the catch skips both closes and the window stays open.
        /// </summary>
        private void ButtonLoadFamiliesOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                _familyLoader.Value.Load(_currentConfigurationLogItems);
                _form.Close();
                _closeParentForm?.Execute();
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Same sequence as the load handler, but creates the missing types through
        /// BuildMissingTypesService instead of loading families.
        /// </summary>
        private void ButtonBuildTypesOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                _typesBuilder.Build(_currentConfigurationLogItems);
                _form.Close();
                _closeParentForm?.Execute();
            }
            catch
            {
                //ignored
            }
        }

        public void OpeningConfigurationChanged(IXmlConfigurationBase configBase)
        {
            try
            {
                IXmlConfigurationBase config = null;
                // Only FrameInfoOpeningConfig and JoinedOpeningConfig are handled; for any other
                // type, or for null, config stays null and nothing happens, not even closing a
                // form.
                if (configBase is FrameInfoOpeningConfig || configBase is JoinedOpeningConfig)
                {
                    config = configBase;
                }

                if (config != null)
                {
                    // Besides being invalid, the configuration needs a non-blank ConfigurationName
                    // to be reported; otherwise the opening-configurations report form is closed.
                    if (!config.IsValid && !IsNullOrWhiteSpace(config.ConfigurationName))
                    {
                        var logItemAll = FramingMissingTypesErrorLoger.LogItems.Where(x => x != null).ToList();
                        var logItem = logItemAll.Where(x => x.FramingUid == config.GUID).ToList();
                        var logItemAllCount = logItem.Count;
                        var logItemCount = logItem.Count;
                        var itemCount = logItem.Count;
                        // Same fixed-configuration path as for frame configurations, except that
                        // the form closed is the one returned by GetFormOpeningConfigurations.
                        if (itemCount == 0)
                        {
                            FramingMissingTypesErrorLoger.GetFormOpeningConfigurations("").Close();
                            config.IsValid = true;
                            FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                            _form.cbConfigs_SelectionChanged(new System.Windows.Controls.ComboBox(), null);
                            return;
                        }

                        foreach (var item in _form.WPF.TreeTabs)
                        {
                            foreach (var item2 in item.RuleParamProvider)
                            {
                                var list = item2.FindPropertiesOfTypeFramingMissingTypesReport<CommonTypeInfoBase>();
                                if (list.Count > 0)
                                {
                                    foreach (var logItem1 in logItem)
                                    {
                                        if (logItem1.TypeInfo != null)
                                        {
                                            CommonTypeInfoBase v = list.Find(x => x.Equals(logItem1.TypeInfo));
                                            CommonTypeInfoBase v1 = list.Find(x => x == logItem1.TypeInfo);
                                            if (v != null && v1 != null)
                                            {
                                                logItem1.LocationOnForm = item.Name + " -> " + item2.DisplayName;
                                            }
                                        }

                                        if (logItem1.TypeInfo2 != null)
                                        {
                                            CommonTypeInfoBase v = list.Find(x => x.Equals(logItem1.TypeInfo2));
                                            CommonTypeInfoBase v1 = list.Find(x => x == logItem1.TypeInfo2);
                                            if (v != null && v1 != null)
                                            {
                                                logItem1.LocationOnForm = item.Name + " -> " + item2.DisplayName;
                                            }
                                        }

                                        // Opening entries are also located by TypeInfo3, which is
                                        // checked last and so wins over TypeInfo and TypeInfo2
                                        // matches in the same provider.
                                        if (logItem1.TypeInfo3 != null)
                                        {
                                            CommonTypeInfoBase v = list.Find(x => x.Equals(logItem1.TypeInfo3));
                                            CommonTypeInfoBase v1 = list.Find(x => x == logItem1.TypeInfo3);
                                            if (v != null && v1 != null)
                                            {
                                                logItem1.LocationOnForm = item.Name + " -> " + item2.DisplayName;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        var backupFramingMissingTypesLoger = FramingMissingTypesErrorLoger.LogItems;
                        FramingMissingTypesErrorLoger.LogItems = logItem;
                        _currentConfigurationLogItems = logItem;
                        // Opening reports use the form from GetFormOpeningConfigurations, but
                        // ShowReportFraming is still the call that displays it.
                        var frm = FramingMissingTypesErrorLoger.GetFormOpeningConfigurations(config.ConfigurationName, _form);
                        frm.buttonLoadFamilies.Click += ButtonLoadFamiliesOnClick;
                        frm.buttonBuildTypes.Click += ButtonBuildTypesOnClick;
                        FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName,
                            () => OpeningConfigurationChanged(config), frm);
                        FramingMissingTypesErrorLoger.LogItems = backupFramingMissingTypesLoger;
                    }
                    else
                    {
                        FramingMissingTypesErrorLoger.GetFormOpeningConfigurations("").Close();
                    }
                }
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Not wired to the window in the constructor. It reports any invalid IXmlConfigurationBase
        /// in the same way as the frame path, except that entries already resolved by a user
        /// selection are dropped before counting.
        /// </summary>
        public void DetailsConfigurationChanged(IXmlConfigurationBase config)
        {
            try
            {
                if (!config.IsValid)
                {
                    if (config is IXmlConfigurationBase openingConfig)
                    {
                        var logItemAll = FramingMissingTypesErrorLoger.LogItems.Where(x => x != null).ToList();
                        var logItem = logItemAll.Where(x => x.FramingUid == config.GUID).ToList();
                        // Taken before the resolved entries are removed, so it records how many
                        // entries the configuration had at the start.
                        var logItemAllCount = logItem.Count;
                        var logItemCount = logItem.Count;
                        // An entry is dropped when TypeInfo or TypeInfo2 is a SerializedType whose
                        // FixedByUserSelection is set; entries whose types are not SerializedType
                        // are kept.
                        logItem.RemoveAll(x => (x.TypeInfo as SerializedType)?.FixedByUserSelection != null);
                        logItem.RemoveAll(x => (x.TypeInfo2 as SerializedType)?.FixedByUserSelection != null);
                        var itemCount = logItem.Count;
                        if (itemCount == 0)
                        {
                            FramingMissingTypesErrorLoger.GetForm("").Close();
                            config.IsValid = true;
                            FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x != null && x.FramingUid == config.GUID);
                            // The success message appears only when entries existed and all were
                            // resolved. For example, 3 entries all fixed by selection gives 3
                            // before and 0 after, so it is shown; a configuration with 0 entries
                            // from the start closes silently.
                            if(logItemAllCount>0) 
                                MessageBoxUtilities.ShowMessage1("All missing types fixed.", System.Windows.Forms.MessageBoxIcon.Exclamation, true, false);
                            _form.cbConfigs_SelectionChanged(new System.Windows.Controls.ComboBox(), null);
                            return;
                        }

                        foreach (var item in _form.WPF.TreeTabs)
                        {
                            foreach (var item2 in item.RuleParamProvider)
                            {
                                var list = item2.FindPropertiesOfTypeFramingMissingTypesReport<CommonTypeInfoBase>();
                                if (list.Count > 0)
                                {
                                    foreach (var logItem1 in logItem)
                                    {
                                        if (logItem1.TypeInfo != null)
                                        {
                                            CommonTypeInfoBase v = list.Find(x => x.Equals(logItem1.TypeInfo));
                                            CommonTypeInfoBase v1 = list.Find(x => x == logItem1.TypeInfo);
                                            if (v != null && v1 != null)
                                            {
                                                logItem1.LocationOnForm = item.Name + " -> " + item2.DisplayName;
                                            }
                                        }

                                        if (logItem1.TypeInfo2 != null)
                                        {
                                            CommonTypeInfoBase v = list.Find(x => x.Equals(logItem1.TypeInfo2));
                                            CommonTypeInfoBase v1 = list.Find(x => x == logItem1.TypeInfo2);
                                            if (v != null && v1 != null)
                                            {
                                                logItem1.LocationOnForm = item.Name + " -> " + item2.DisplayName;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // As in the frame path, the shared log is swapped for the remaining
                        // entries while the report is shown and then restored. The callback
                        // re-runs this method so that fixes made in the report are filtered out
                        // again.
                        var backupFramingMissingTypesLoger = FramingMissingTypesErrorLoger.LogItems;
                        FramingMissingTypesErrorLoger.LogItems = logItem;
                        _currentConfigurationLogItems = logItem;
                        var frm = FramingMissingTypesErrorLoger.GetForm(config.ConfigurationName, _form);
                        frm.buttonLoadFamilies.Click += ButtonLoadFamiliesOnClick;
                        frm.buttonBuildTypes.Click += ButtonBuildTypesOnClick;
                        FramingMissingTypesErrorLoger.ShowReportFraming(_form, config.ConfigurationName,
                            () => DetailsConfigurationChanged(config), frm);
                        FramingMissingTypesErrorLoger.LogItems = backupFramingMissingTypesLoger;
                    }
                }
                else
                {
                    FramingMissingTypesErrorLoger.GetForm("").Close();
                }
            }
            catch
            {
                //ignored
            }
        }
    }
}
