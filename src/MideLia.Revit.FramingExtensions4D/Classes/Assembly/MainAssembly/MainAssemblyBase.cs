using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    /// <summary>
    /// A group of assembly instances of one assembly type: the main one (the one whose shop
    /// drawings are made) and its copies, the other instances of the type.
    /// </summary>
    public abstract class MainAssemblyBase
    {
        public AssemblyInstance MainAssemblie { get; private set; }

        /// <summary>
        /// Every instance of the group, the main one included.
        /// </summary>
        public List<AssemblyInstance> AssembliesOfSameType { get; private set; } = new List<AssemblyInstance>();

        /// <summary>
        /// The instances of the group other than the main one.
        /// </summary>
        public List<AssemblyInstance> Copies =>
            AssembliesOfSameType.Where(x => MainAssemblie == null || x.Id != MainAssemblie.Id).ToList();

        /// <summary>
        /// Sets the main instance and the group; the main instance is added to the group when the
        /// list lacks it, and nulls and repeats are left out.
        /// </summary>
        protected void Init(AssemblyInstance mainAssemblie, List<AssemblyInstance> assembliesOfSameType)
        {
            MainAssemblie = mainAssemblie;
            var all = new List<AssemblyInstance>();
            if (mainAssemblie != null)
            {
                all.Add(mainAssemblie);
            }
            foreach (var assembly in assembliesOfSameType ?? new List<AssemblyInstance>())
            {
                if (assembly != null && all.All(x => x.Id != assembly.Id))
                {
                    all.Add(assembly);
                }
            }
            AssembliesOfSameType = all;
        }
    }
}
