// Stands in for the host's API (Autodesk.Revit.DB.Definition, InternalDefinition, ExternalDefinition): what a parameter is.
using System;

namespace Autodesk.Revit.DB
{
    public abstract class Definition
    {
        public string Name { get; internal set; }

        public ParameterType ParameterType { get; internal set; }

        public BuiltInParameterGroup ParameterGroup { get; set; } = BuiltInParameterGroup.INVALID;

        public UnitType UnitType
        {
            get
            {
                switch (ParameterType)
                {
                    case ParameterType.Length: return UnitType.UT_Length;
                    case ParameterType.Angle: return UnitType.UT_Angle;
                    case ParameterType.Area: return UnitType.UT_Area;
                    case ParameterType.Volume: return UnitType.UT_Volume;
                    case ParameterType.Number: return UnitType.UT_Number;
                    default: return UnitType.UT_Undefined;
                }
            }
        }

        internal StorageType StorageType
        {
            get
            {
                switch (ParameterType)
                {
                    case ParameterType.Text: return StorageType.String;
                    case ParameterType.Integer:
                    case ParameterType.YesNo: return StorageType.Integer;
                    case ParameterType.Material:
                    case ParameterType.FamilyType: return StorageType.ElementId;
                    default: return StorageType.Double;
                }
            }
        }
    }

    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, ParameterType type, BuiltInParameter builtInParameter)
        {
            Name = name;
            ParameterType = type;
            BuiltInParameter = builtInParameter;
        }

        public BuiltInParameter BuiltInParameter { get; }
    }

    /// <summary>
    /// Unlike Revit's ExternalDefinition, this class has no OwnerGroup, so code cannot reach the
    /// group that holds a definition from the definition itself.
    /// </summary>
    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, ParameterType type, Guid guid)
        {
            Name = name;
            ParameterType = type;
            GUID = guid;
        }

        public Guid GUID { get; }

        public string Description { get; internal set; } = string.Empty;

        public bool Visible { get; internal set; } = true;
    }
}
