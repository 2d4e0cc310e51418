/*
 * Contract for changing an assembly instance to a main assembly type and returning the result. It
 * includes a pre-change hook and a post-change hook over assemblies sharing that type.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.Manager
{
    internal interface IAssemlyChangeType
    {
        AssemblyInstance ChangeType(AssemblyInstance assemblie, ElementId mainAssemblieType);
        void PostChangeType(List<AssemblyInstance> asseembliesWithSameTypeAsMain);
        void PreChangeType(AssemblyInstance assemblie);
    }
}
