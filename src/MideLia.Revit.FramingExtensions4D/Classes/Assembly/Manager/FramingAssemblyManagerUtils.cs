using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    /// <summary>
    /// Helpers of the framing assemblies: which instances share an assembly type, and which one of
    /// them is the main one.
    /// </summary>
    public static class FramingAssemblyManagerUtils
    {
        /// <summary>
        /// Every assembly instance of the document with the type of assembly, itself included,
        /// ordered by id.
        /// </summary>
        public static List<AssemblyInstance> GetAllAssemblyInstancesOfSameType(this AssemblyInstance assembly)
        {
            if (assembly == null)
            {
                return new List<AssemblyInstance>();
            }
            var typeId = assembly.GetTypeId();
            return new FilteredElementCollector(assembly.Document)
                .OfClass(typeof(AssemblyInstance))
                .Cast<AssemblyInstance>()
                .Where(x => x.GetTypeId() == typeId)
                .OrderBy(x => x.Id.IntegerValue)
                .ToList();
        }

        /// <summary>
        /// The main assembly of a group of the same type: the one that owns assembly views, or,
        /// when none does, the oldest (lowest id). Null for an empty list.
        /// </summary>
        public static AssemblyInstance GetMainAssemblie(this List<AssemblyInstance> assembliesOfSameType)
        {
            return GetMainAssemblieByOwningViews(assembliesOfSameType)
                   ?? assembliesOfSameType?.Where(x => x != null).OrderBy(x => x.Id.IntegerValue).FirstOrDefault();
        }

        /// <summary>
        /// The instance of the group that owns the most assembly views (views made for it); ties
        /// go to the lowest id. Null when no instance owns a view.
        /// </summary>
        public static AssemblyInstance GetMainAssemblieByOwningViews(List<AssemblyInstance> assembliesOfSameType)
        {
            var assemblies = assembliesOfSameType?.Where(x => x != null).ToList() ?? new List<AssemblyInstance>();
            if (assemblies.Count == 0)
            {
                return null;
            }
            var viewCounts = new FilteredElementCollector(assemblies[0].Document)
                .OfClass(typeof(View))
                .Cast<View>()
                .Where(v => v.AssociatedAssemblyInstanceId != null && v.AssociatedAssemblyInstanceId != ElementId.InvalidElementId)
                .GroupBy(v => v.AssociatedAssemblyInstanceId.IntegerValue)
                .ToDictionary(g => g.Key, g => g.Count());

            return assemblies
                .Where(x => viewCounts.ContainsKey(x.Id.IntegerValue))
                .OrderByDescending(x => viewCounts[x.Id.IntegerValue])
                .ThenBy(x => x.Id.IntegerValue)
                .FirstOrDefault();
        }
    }
}
