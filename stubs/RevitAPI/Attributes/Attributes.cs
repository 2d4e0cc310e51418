// Stands in for the host's API (Autodesk.Revit.Attributes): how the host runs an external command.
using System;

namespace Autodesk.Revit.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }

    public enum TransactionMode
    {
        Manual = 1,
        ReadOnly = 2,
    }
}
