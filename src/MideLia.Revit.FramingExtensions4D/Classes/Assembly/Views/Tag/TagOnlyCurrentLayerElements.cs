/*
 * Places tags in an assembly view for up to four groups of elements, each using the tag family
 * named in that view's configuration: structural framing, structural connections, parts and all
 * other categories. When host data is given, framing first passes a filter that keeps only
 * elements of the view's current layer. Each group is tagged in its own try block. The ViewTags
 * result of one call is passed into the next, so all groups share one collection.
 */
using MideLia.CollectionExtensions;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Dimensions;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.WorkShop;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag
{
    public class TagOnlyCurrentLayerElements
    {
        private readonly AssemblyViewConfig _assemblyConfig;
        /// <summary>
        /// Accepts every element until the constructor swaps in the layer filter, so with no host
        /// data all framing counts as current layer.
        /// </summary>
        private readonly Predicate<Element> _isCurrentLayerStrFraming = e => true;

        public TagOnlyCurrentLayerElements(List<WallAndFrames> hostWithFrames, AssemblyViewConfig assemblyConfig, View v)
        {
            _assemblyConfig = assemblyConfig;
            if(hostWithFrames != null)
            {
                // The filter is built from the config item of the view passed here, so it stays
                // tied to that view for this object's lifetime.
                _isCurrentLayerStrFraming =
                    new FilterOnlyCurrentLayerElementsMultiHost(hostWithFrames, v, assemblyConfig.GetViewParameters(v))
                        .Passes;
            }
        }

        public void CreateTagsByViewConfig<T>(View v, List<T> allFrameBeams, List<Element> assemblyMembers) where T : Element
        {
            // Duplicates are removed by element Id, so an element listed twice is tagged once.
            allFrameBeams = allFrameBeams.DistinctByExt(x => x.Id).ToList();
            assemblyMembers = assemblyMembers.DistinctByExt(x => x.Id).ToList();

            FamilySymbol tagTemplate = null;
            var tagTemplateSecond = default(FamilySymbol);
            var tagTemplateThird = default(FamilySymbol);

            var tagOtherCategories = false;

            // With no config for the view, all templates stay null and tagOtherCategories stays
            // false, so no tags are created.
            AssemblyViewConfigItem viewConfig = _assemblyConfig.GetViewParameters(v);
            if(viewConfig != null)
            {
                tagOtherCategories = viewConfig.TagOtherCategories;
                if(viewConfig.TagTemplate != null || viewConfig.TagTemplateSecond != null || viewConfig.TagTemplateThird != null)
                {
                    if(viewConfig.TagTemplate != null)
                    {
                        tagTemplate = viewConfig.TagTemplate.GetTemplate(v.Document);
                    }

                    if(viewConfig.TagTemplateSecond != null)
                    {
                        tagTemplateSecond = viewConfig.TagTemplateSecond.GetTemplate(v.Document);
                    }

                    if(viewConfig.TagTemplateThird != null)
                    {
                        tagTemplateThird = viewConfig.TagTemplateThird.GetTemplate(v.Document);
                    }
                }
            }

            var tags = new ViewTags();

            // Order of steps: framing with the third template, connections with the first, parts
            // with the second, then remaining categories; a failure in one step does not stop the
            // later ones.
            if(tagTemplateThird != null)
            {
                try
                {
                    // Framing is taken from allFrameBeams, not assemblyMembers, and must be in the
                    // structural framing category, have non-zero volume and pass the layer filter.
                    var elements = allFrameBeams
                        .FindAll(x => x.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming) && x.IsNonZeroVolume())
                        .Where(x => _isCurrentLayerStrFraming(x)).Cast<Element>().ToList();
                    // In truss mode the list is cut further to elements visible in the view with
                    // non-zero volume.
                    if(GLOBAL_PARAMETERS.IsTruss)
                    {
                        elements = FilterOutInvisibleAndZeroVolumeElementsInView(v, elements);
                    }

                    tags = AssemblyDimensionManager.CreateTags(v.Document, v, TagMode.TM_ADDBY_CATEGORY,
                        _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal, elements, false,
                        tagTemplateThird, tags);
                }
                catch
                {
                }
            }

            if(tagTemplate != null)
            {
                try
                {
                    var elements = assemblyMembers.FindAll(x => x.IsElementOfCategory(BuiltInCategory.OST_StructConnections));
                    if(GLOBAL_PARAMETERS.IsTruss)
                    {
                        elements = FilterOutInvisibleAndZeroVolumeElementsInView(v, elements);
                    }

                    tags = AssemblyDimensionManager.CreateTags(v.Document, v, TagMode.TM_ADDBY_CATEGORY, _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal,
                        elements,
                        false, tagTemplate, tags);
                }
                catch
                {
                }
            }

            if(tagTemplateSecond != null)
            {
                try
                {
                    var elements = assemblyMembers.FindAll(x => x.IsElementOfCategory(BuiltInCategory.OST_Parts));
                    if(GLOBAL_PARAMETERS.IsTruss)
                    {
                        elements = FilterOutInvisibleAndZeroVolumeElementsInView(v, elements);
                    }

                    tags = AssemblyDimensionManager.CreateTags(v.Document, v, TagMode.TM_ADDBY_CATEGORY, _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal,
                        elements,
                        false, tagTemplateSecond, tags);
                }
                catch
                {
                }
            }

            if(tagOtherCategories)
            {
                try
                {
                    // Every assembly member outside parts, connections and framing is tagged,
                    // passing a null template to CreateTags.
                    tags =
                        AssemblyDimensionManager.CreateTags(v.Document, v, TagMode.TM_ADDBY_CATEGORY, _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal,
                            assemblyMembers.FindAll(x => x.Category.Id.IntegerValue != (int) BuiltInCategory.OST_Parts && x.Category.Id.IntegerValue != (int) BuiltInCategory.OST_StructConnections && x.Category.Id.IntegerValue != (int) BuiltInCategory.OST_StructuralFraming),
                            false, null, tags);
                }
                catch
                {
                }
            }
        }

        private static List<Element> FilterOutInvisibleAndZeroVolumeElementsInView(View v, List<Element> tagElements)
        {
            // A collector scoped to the view's Id yields the non-type elements visible in that
            // view; a listed element is kept only if it is in that set and has non-zero volume.
            ICollection<ElementId> visibleIds =
                new FilteredElementCollector(v.Document, v.Id).WhereElementIsNotElementType().ToElementIds();

            tagElements = tagElements.Where(x => visibleIds.Contains(x.Id)).Where(x => x.IsNonZeroVolume())
                .ToList();
            return tagElements;
        }
    }
}
