/*
 * Targets for implicit use; Default equals Itself, and WithMembers is Itself plus Members.
 */
using System;

namespace MideLia.Revit.FramingExtensions4D.Annotations
{
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = 1,
        Itself = 1,
        Members = 2,
        WithMembers = 3
    }
}
