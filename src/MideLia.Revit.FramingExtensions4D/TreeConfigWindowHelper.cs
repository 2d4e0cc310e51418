/*
 * Merges XAML resource dictionaries into a tree configuration window so that its tabs, headers and
 * combo boxes can find their templates by key. Every dictionary is loaded through a pack URI
 * pointing at a resource compiled into the MideLia.Revit.FramingExtensions4D assembly.
 * SetTemplateDictionaries merges twelve dictionaries covering assemblies, part configuration,
 * details, dimensioning, joins, hip and valley roofs, CNC marking and numbering.
 * SetTrussNumberingTemplateDictionaries merges only the truss member mark templates. Both methods
 * add to whatever the window already holds, and neither checks for earlier calls.
 */
using System;
using System.Windows;
using MideLia.CommonControls.UI.TreeConfiguration;

public static class TreeConfigWindowHelper
{
    /// <summary>
    /// Setting Source loads the XAML at once, so a resource that cannot be found throws while its
    /// dictionary is being built. Because all dictionaries are built before the first Add, such a
    /// failure leaves the window with none of them merged.
    /// </summary>
    public static void SetTemplateDictionaries(TreeConfigMainWindow window)
    {
        var comboBoxTemplate = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Dictionaries\ComboBox.xaml", UriKind.RelativeOrAbsolute) };
        var headerTemplate = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\Dictionaries\HeaderTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var assemblyTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\SmartAssemblies\Templates.xaml", UriKind.RelativeOrAbsolute) };
        var assemblyCfgTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\SmartAssemblies\ConfigTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var configurationTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\PartConfiguration\View\TabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var smartDetailsTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\SmartDetails\View\TabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var dimConfigurationTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Classes\WorkShop\FramingDimensionConfig\Templates.xaml", UriKind.RelativeOrAbsolute) };
        var customJoinTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Classes\Joins\CustomFramingJoins\ViewModel\CustomJoinVmTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var hipValleyTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Classes\Roof\HipValley\HipValleyConfigVmTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var framingDimConfigTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Forms\FramingDimensioning\UI\Resources\TemplateResources\TabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var cncMarkingConfigTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Classes\CNC\MarkingConfig\Templates.xaml", UriKind.RelativeOrAbsolute) };
        var numberingSetupTabTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\Classes\Mark\NumberingSetup\View\NumberingSetupTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        var trussMarkTabTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\TrussRT\TrussMemberMark\View\TrussMemberMarkTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        // WPF searches merged dictionaries from the last added to the first, so if two
        // dictionaries define the same key, the one added later wins. The window's own resources
        // are still searched before any merged dictionary.
        window.Resources.MergedDictionaries.Add(comboBoxTemplate);
        window.Resources.MergedDictionaries.Add(headerTemplate);
        window.Resources.MergedDictionaries.Add(assemblyTemplates);
        window.Resources.MergedDictionaries.Add(assemblyCfgTemplates);
        window.Resources.MergedDictionaries.Add(configurationTemplates);
        window.Resources.MergedDictionaries.Add(smartDetailsTemplates);
        window.Resources.MergedDictionaries.Add(dimConfigurationTemplates);
        window.Resources.MergedDictionaries.Add(customJoinTemplates);
        window.Resources.MergedDictionaries.Add(hipValleyTemplates);
        window.Resources.MergedDictionaries.Add(framingDimConfigTemplates);
        window.Resources.MergedDictionaries.Add(cncMarkingConfigTemplates);
        window.Resources.MergedDictionaries.Add(numberingSetupTabTemplates);
    }
    /// <summary>
    /// This method can be called with or without SetTemplateDictionaries. MergedDictionaries.Add
    /// does not skip duplicates, so calling it twice merges the same templates twice.
    /// </summary>
    public static void SetTrussNumberingTemplateDictionaries(TreeConfigMainWindow window)
    {
        var trussMarkTabTemplates = new ResourceDictionary { Source = new Uri(
            @"pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\TrussRT\TrussMemberMark\View\TrussMemberMarkTabTemplates.xaml", UriKind.RelativeOrAbsolute) };
        // Because it is added after any dictionaries already present, its keys take priority over
        // the same keys in those dictionaries.
        window.Resources.MergedDictionaries.Add(trussMarkTabTemplates);
    }
}
