/*
 * Defines the tabs of a tree-based settings form, a view model for tag settings, and an equality
 * comparer for cut sorter items. Each tab provider sets its tag, display name and side image in
 * its constructor, and most also have a RefreshTabImages method. That method reads flags from the
 * rebar settings of a SmartAssembliesSettingsVM and puts together the file name of the tab's inner
 * picture. TagSettingsVM reads the given Revit document to fill its list of category/template
 * pairs. CutSorterConfigItemComparer treats cut sorter items as equal when their include and
 * exclude positions match.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using MideLia.Revit.FramingExtensions4D.Classes.WorkShop;
using MideLia.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// The side image is a fixed resource path, and the constructor sets no inner image.
    /// </summary>
    public class TagSettingsTabProvider : MideLia.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public TagSettingsTabProvider()
        {
            TAG = "TagSettingsTabProvider";
            DisplayName = "Tag Settings";
            TabOutterImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\OpeningsSide.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            
        }
    }

    /// <summary>
    /// Both the inner and the side image are fixed paths set in the constructor. The settings are
    /// never read to choose an image.
    /// </summary>
    public class RebarDimensionCategoriesTabProvider : MideLia.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public RebarDimensionCategoriesTabProvider()
        {
            TAG = "RebarReinforcementCategories";
            DisplayName = "Dimensioning";
            TabOutterImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimensioningSide.png";
            TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\Dimensioning.png";
        }

        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {

        }
    }

    public class RebarParallelTabProvider : MideLia.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public RebarParallelTabProvider()
        {
            TAG = "DimRebars";
            DisplayName = "Parallel to View Plane";
            // The side image file name comes from TAG, so this resolves to "DimRebarsSide.png".
            // Changing TAG changes which resource is loaded.
            TabOutterImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + TAG + "Side.png";
        }

        /// <summary>
        /// The name starts with TAG, then gets the two flag suffixes for the parallel settings, an
        /// underscore, and the two for the perpendicular settings. For example, parallel
        /// DistancesBetweenRebars true with host faces off, and both perpendicular flags on, gives
        /// "DimRebarsHVD_HVDE.png". With every flag off it gives "DimRebars_.png". The underscore
        /// is always added, so the same suffix on either side names a different file. Four flags
        /// give sixteen possible names.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            // Any exception here is swallowed, for example a NullReferenceException when settings
            // or one of its rebar members is null. In that case TabInnerImage keeps its previous
            // value.
            try
            {
                var imgName = TAG;
                if (settings.RebarSettings.ParallelToViewPlane.DistancesBetweenRebars)
                    imgName += "HVD";
                if (settings.RebarSettings.ParallelToViewPlane.IncludeHostElementFaces)
                    imgName += "E";

                imgName += "_";

                if (settings.RebarSettings.PerpendicularToViewPlane.DistancesBetweenRebars)
                    imgName += "HVD";
                if (settings.RebarSettings.PerpendicularToViewPlane.IncludeHostElementFaces)
                    imgName += "E";

                imgName += ".png";

                TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component/Forms/Resources/Images/SM/Tabs/" + imgName;
            }
            catch
            {
                
            }
        }
    }

    public class RebarParallelAndPerpendicularTabProvider : MideLia.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public RebarParallelAndPerpendicularTabProvider()
        {
            TAG = "RebarParallelAndPerpendicular";
            DisplayName = "Common Dimensioning In View";
            TabOutterImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimRebarsSide.png";
        }

        /// <summary>
        /// The name is built exactly as in RebarParallelTabProvider, but from the literal
        /// "DimRebars" because TAG here is different. With the same settings, both tabs show the
        /// same picture.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imgName = "DimRebars";
                if (settings.RebarSettings.ParallelToViewPlane.DistancesBetweenRebars)
                    imgName += "HVD";
                if (settings.RebarSettings.ParallelToViewPlane.IncludeHostElementFaces)
                    imgName += "E";

                imgName += "_";

                if (settings.RebarSettings.PerpendicularToViewPlane.DistancesBetweenRebars)
                    imgName += "HVD";
                if (settings.RebarSettings.PerpendicularToViewPlane.IncludeHostElementFaces)
                    imgName += "E";

                imgName += ".png";

                TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component/Forms/Resources/Images/SM/Tabs/" + imgName;
            }
            catch
            {

            }
        }
    }

    public class RebarPerpendicularTabProvider : MideLia.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public RebarPerpendicularTabProvider()
        {
            TAG = "RebarPerpendicular";
            DisplayName = "Perpendicular to View Plane";
            TabOutterImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimRebarsSide.png";
        }

        /// <summary>
        /// Uses the same "DimRebars" prefix and the same four flags, so this tab shows the same
        /// inner picture as the parallel and the common dimensioning tabs.
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imgName = "DimRebars";
                if (settings.RebarSettings.ParallelToViewPlane.DistancesBetweenRebars)
                    imgName += "HVD";
                if (settings.RebarSettings.ParallelToViewPlane.IncludeHostElementFaces)
                    imgName += "E";

                imgName += "_";

                if (settings.RebarSettings.PerpendicularToViewPlane.DistancesBetweenRebars)
                    imgName += "HVD";
                if (settings.RebarSettings.PerpendicularToViewPlane.IncludeHostElementFaces)
                    imgName += "E";

                imgName += ".png";

                TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\" + imgName;
            }
            catch
            {

            }
        }
    }

    public class RebarDimRulesTabProvider : MideLia.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public RebarDimRulesTabProvider()
        {
            TAG = "DimRebarsRules";
            DisplayName = "Dimensioning Rules";
            TabOutterImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + TAG + "Side.png";
        }

        /// <summary>
        /// PositioningRule holds a single value, so at most one of BR, NL or TL is added. Any other
        /// value adds nothing. BottomRight with UseMaxDistance set gives "DimRebarsRulesBRE.png".
        /// Any other rule with UseMaxDistance off gives "DimRebarsRules.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imgName = TAG;

                if (settings.RebarSettings.CommonDimensioningInView.PositioningRule == RebarDimensionPositioningRules.BottomRight)
                    imgName += "BR";
                if (settings.RebarSettings.CommonDimensioningInView.PositioningRule == RebarDimensionPositioningRules.None)
                    imgName += "NL";
                if (settings.RebarSettings.CommonDimensioningInView.PositioningRule == RebarDimensionPositioningRules.TopLeftRule)
                    imgName += "TL";

                if (settings.RebarSettings.CommonDimensioningInView.UseMaxDistance)
                    imgName += "E";
                
                imgName += ".png";

                TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\" + imgName;
            }
            catch
            {

            }
        }
    }

    public class RebarParallelBarSetsInViewTabProvider : MideLia.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public RebarParallelBarSetsInViewTabProvider()
        {
            TAG = "DimRebarsParallelSet";
            DisplayName = "Parallel Bar Sets";
            TabOutterImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\" + TAG + "Side.png";
        }

        /// <summary>
        /// Only the ParallelBarSetsInView flags are read, and no underscore is added. Both flags on
        /// gives "DimRebarsParallelSetHVDE.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imgName = TAG;
                if (settings.RebarSettings.ParallelBarSetsInView.DistancesBetweenRebars)
                    imgName += "HVD";
                if (settings.RebarSettings.ParallelBarSetsInView.IncludeHostElementFaces)
                    imgName += "E";

                imgName += ".png";

                TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\" + imgName;
            }
            catch
            {

            }
        }
    }

    public class RebarSingleBarInViewTabProvider : MideLia.CommonControls.UI.TreeConfiguration.Classes.TreeViewTabProviderBase
    {
        public RebarSingleBarInViewTabProvider()
        {
            TAG = "RebarSingle";
            DisplayName = "Put Dimensions for Single Bars";
            TabOutterImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\TabSide\\DimRebarsSingleSide.png";
        }

        /// <summary>
        /// The suffixes are added in the order HVD, _P, I, and the prefix is the literal
        /// "DimRebarsSingle", not TAG. Distances and host faces on, with the outside-faces option
        /// off, gives "DimRebarsSingleHVDI.png". All three on gives "DimRebarsSingleHVD_PI.png".
        /// </summary>
        public void RefreshTabImages(SmartAssembliesSettingsVM settings)
        {
            try
            {
                var imgName = "DimRebarsSingle";
                if (settings.RebarSettings.SingleBarInView.DistancesBetweenRebars)
                    imgName += "HVD";
                if (settings.RebarSettings.SingleBarInView.PutDimensionOnStraigthBarOutsideHostFaces)
                    imgName += "_P";
                if (settings.RebarSettings.SingleBarInView.IncludeHostElementFaces)
                    imgName += "I";

                imgName += ".png";

                TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\Resources\\Images\\SM\\Tabs\\" + imgName;
            }
            catch
            {

            }
        }
    }

    /// <summary>
    /// The parameterless constructor leaves TagCategoryItems as an empty list. The Document
    /// constructor fills it with two pairs.
    /// </summary>
    public class TagSettingsVM : SettingsVMBase
    {
        public List<TagSettingsPair> TagCategoryItems { get { return _tagCategoryItems; } set { _tagCategoryItems = value; } }
        List<TagSettingsPair> _tagCategoryItems = new List<TagSettingsPair>();
        public TagSettingsVM()
        {
        }
        public TagSettingsVM(Document doc)
        {
            TestInit(doc);
        }

        /// <summary>
        /// Replaces the list and builds two pairs set up in the same way. Each pair gets its own
        /// config objects, and the category list is fetched again for each SetAllTemplates call, so
        /// changing a selection in one pair does not change the other.
        /// </summary>
        private void TestInit(Document doc)
        {
            TagCategoryItems = new List<TagSettingsPair>();
            var tsp1 = new TagSettingsPair();
            var tsp2 = new TagSettingsPair();

            tsp1.Cat = new CategoryConfigItem();
            tsp1.Cat.SetAllTemplates(GetAllTagtemplatesInDocument(doc), doc);
            tsp1.ConfigItem = new TagTemplateConfigItem();
            tsp1.ConfigItem.SetAllTemplates(TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc), doc);

            tsp2.Cat = new CategoryConfigItem();
            tsp2.Cat.SetAllTemplates(GetAllTagtemplatesInDocument(doc), doc);
            tsp2.ConfigItem = new TagTemplateConfigItem();
            tsp2.ConfigItem.SetAllTemplates(TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc), doc);

            TagCategoryItems.Add(tsp1);
            TagCategoryItems.Add(tsp2);
        }

        /// <summary>
        /// Returns a "None" entry with InvalidElementId, plus the rebar, coupler and structural
        /// framing categories, named as the document names them. After sorting by name, where the
        /// "None" entry ends up depends on its localized text. If a lookup throws, for example when
        /// a category is missing from doc.Settings.Categories, the entries added so far come back
        /// unsorted, because ln is only replaced once OrderBy has run.
        /// </summary>
        public static List<ElementIdAndName> GetAllTagtemplatesInDocument(Document doc)
        {
            var bics = new List<BuiltInCategory>();
            bics.Add(BuiltInCategory.OST_Rebar);
            bics.Add(BuiltInCategory.OST_Coupler);
            bics.Add(BuiltInCategory.OST_StructuralFraming);
            var ln = new List<ElementIdAndName>();
            try
            {
                // The localized text is used when the key resolves. Otherwise the call is given
                // "-- None --" as a fallback.
                ln.Add(new ElementIdAndName(ElementId.InvalidElementId, Ac.Mui.Localization.GetString("globalListItemNone", "-- None --")));
                foreach (var bic in bics)
                    ln.Add(new ElementIdAndName(new ElementId(bic), doc.Settings.Categories[bic].Name));

                ln = ln.OrderBy(x => x.Name).ToList();
            }
            catch
            {
            }
            return ln;
        }
    }

    /// <summary>
    /// Pairs a category selection with a tag template selection. Both start as null until they are
    /// assigned, as TestInit does.
    /// </summary>
    public class TagSettingsPair
    {
        CategoryConfigItem _cat;
        public CategoryConfigItem Cat { get { return _cat; } set { _cat = value; } }
        TagTemplateConfigItem _configItem;
        public TagTemplateConfigItem ConfigItem { get { return _configItem; } set { _configItem = value; } }
    }


    public class CutSorterConfigItemComparer : IEqualityComparer<CutSorterConfigItem>
    {
        /// <summary>
        /// Two items are equal only when both are non-null and both position values match. Under
        /// this rule, two null items compare as not equal.
        /// </summary>
        public bool Equals(CutSorterConfigItem x, CutSorterConfigItem y)
        {
            return
                (x != null && y != null) &&
                (x.ExcludePositions == y.ExcludePositions) &&
                (x.IncludePositions == y.IncludePositions);
        }

        /// <summary>
        /// Equal items always give equal hashes, because the hash depends only on the two values
        /// Equals compares. Different items can share a hash when their OR gives the same value,
        /// which only costs extra Equals checks. A null obj throws a NullReferenceException.
        /// </summary>
        public int GetHashCode(CutSorterConfigItem obj)
        {
            return (obj.IncludePositions | obj.ExcludePositions).ToString().GetHashCode();
        }
    }
}
