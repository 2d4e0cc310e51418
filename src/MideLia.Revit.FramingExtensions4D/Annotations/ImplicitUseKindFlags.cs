/*
 * Flags for kinds of implicit use; Default (7) combines Access, Assign and fixed-signature
 * instantiation, but leaves out 8.
 */
using System;

namespace MideLia.Revit.FramingExtensions4D.Annotations
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        Default = 7,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8
    }
}
