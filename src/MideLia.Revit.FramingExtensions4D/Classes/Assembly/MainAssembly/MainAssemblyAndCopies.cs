/*
 * Groups assembly instances that share an assembly type and picks one instance per group as the
 * main assembly, the rest being its copies. The list helpers group the input by AssemblyTypeName
 * and build one MainAssemblyAndCopies per type from that group's first instance, with a callback
 * choosing the main one. The SA helper can instead wrap each assembly as its own one-member group.
 * Init, from the base class, receives the chosen main assembly and the same-type list.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Assembly.Manager;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly
{
    /// <summary>
    /// This contains  additional props to represent group of
    /// assemblies that are copies of each other
    /// </summary>
    public class MainAssemblyAndCopies : MainAssemblyBase
    {
        /// <summary>
        /// The assembly this object was built from; it need not be the one chosen as main.
        /// </summary>
        private readonly AssemblyInstance _inputAssemblie;

        /// <summary>
        /// With no callback, the virtual GetMainAssemblie picks the main assembly, and if the
        /// chosen picker returns null the input assembly is used instead. The same-type list is
        /// queried from the input assembly, not taken from the caller.
        /// </summary>
        public MainAssemblyAndCopies(AssemblyInstance inputAssembly, Func<List<AssemblyInstance>, AssemblyInstance> getMainAssemblie)
        {
            if(getMainAssemblie == null)
            {
                getMainAssemblie = GetMainAssemblie;
            }
            _inputAssemblie = inputAssembly;
            var assembliesOfSameType = _inputAssemblie.GetAllAssemblyInstancesOfSameType();
            var mainAssemblie = getMainAssemblie(assembliesOfSameType);
            if(mainAssemblie == null)
            {
                mainAssemblie = inputAssembly;
            }

            Init(mainAssemblie, assembliesOfSameType);
        }

        /// <summary>
        /// Skips any lookup: the input assembly becomes the main assembly and the caller's list is
        /// used as given.
        /// </summary>
        public MainAssemblyAndCopies(AssemblyInstance inputAssembly, List<AssemblyInstance> assembliesOfSameType)
        {
            _inputAssemblie = inputAssembly;
            Init(inputAssembly, assembliesOfSameType);
        }

        public virtual AssemblyInstance GetMainAssemblie(List<AssemblyInstance> assembliesOfSameType)
        {
            return assembliesOfSameType.GetMainAssemblie();
        }

        public bool IsValid()
        {
            return MainAssemblie != null;
        }
    }

    public static class MainAssemblyAndCopiesUtils
    {
        public static List<MainAssemblyAndCopies> GroupAssemblyInstancesSA(
            List<AssemblyInstance> assemblies)
        {
            var mainAssemblies = new List<MainAssemblyAndCopies>();
            if(GLOBAL_SETTINGS.SA_ENABLE_MAIN_ASSEMBLY_AND_COPIES_MODE)
            {
                mainAssemblies = Group(assemblies);
            }
            else
            {
                // With the mode off, each assembly gets a group holding only itself, so no copies
                // are merged.
                foreach(var assembly in assemblies)
                {
                    mainAssemblies.Add(new MainAssemblyAndCopies(assembly, new List<AssemblyInstance>{assembly}));
                }
            }

            return mainAssemblies;
        }

        public static List<MainAssemblyAndCopies> Group(List<AssemblyInstance> assemblies)
        {
            var mainAssemblies = new List<MainAssemblyAndCopies>();
            try
            {
                // Only the first instance of each type group is passed on, and the constructor
                // collects the same-type instances again itself. For example, A1 and A2 of type T1
                // plus B1 of type T2 give two entries, built from A1 and B1. An exception ends the
                // loop and the groups built so far are returned.
                var assemblyGroups = assemblies.GroupBy(x => x.AssemblyTypeName);
                foreach(var assemblyGroup in assemblyGroups)
                {
                    var mainAssembly = new MainAssemblyAndCopies(assemblyGroup.FirstOrDefault(), FramingAssemblyManagerUtils.GetMainAssemblieByOwningViews);
                    mainAssemblies.Add(mainAssembly);
                }
            }
            catch
            {
                // ignored
            }

            return mainAssemblies;
        }

        public static List<MainAssemblyAndCopies> GroupAssemblyInstancesFraming(
            List<AssemblyInstance> assemblies)
        {
            var mainAssemblies = new List<MainAssemblyAndCopies>();
            try
            {
                var assemblyGroups = assemblies.GroupBy(x => x.AssemblyTypeName);
                foreach(var assemblyGroup in assemblyGroups)
                {
                    // If FramingMainAssemblyCallback is null, the constructor falls back to
                    // GetMainAssemblie.
                    var mainAssembly = new MainAssemblyAndCopies(assemblyGroup.FirstOrDefault(), GLOBAL_SETTINGS.FramingMainAssemblyCallback);
                    mainAssemblies.Add(mainAssembly);
                }
            }
            catch
            {
                // ignored
            }

            return mainAssemblies;
        }
    }
}
