// Stands in for the host's API (Autodesk.Revit.DB.ElementType): a type that instances refer to.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        internal ElementType(Document document, BuiltInCategory category, string name)
            : base(document, category)
        {
            Name = name;
            AddParameter(BuiltInParameter.ALL_MODEL_TYPE_NAME, "Type Name", ParameterType.Text, null, BuiltInParameterGroup.PG_IDENTITY_DATA, true, () => Name);
            AddParameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM, "Family Name", ParameterType.Text, null, BuiltInParameterGroup.PG_IDENTITY_DATA, true, () => FamilyName);
        }

        public virtual string FamilyName => string.Empty;

        public override string Name
        {
            get => base.Name;
            set
            {
                if (Document.GetElementsOfType(GetType()).Any(e => e != this && e.Name == value && ((ElementType)e).FamilyName == FamilyName))
                {
                    throw new Exceptions.ArgumentException("The name '" + value + "' is already in use.");
                }
                base.Name = value;
            }
        }

        /// <summary>A copy of this type under a new name, with the same parameter values.</summary>
        public ElementType Duplicate(string name)
        {
            var copy = CreateCopy(name);
            foreach (var parameter in Parameters.Where(p => !p.IsReadOnly))
            {
                var target = parameter.Definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID
                    ? copy.get_Parameter(d.BuiltInParameter)
                    : copy.AddParameter(parameter.Definition);
                if (target != null && !target.IsReadOnly && parameter.HasValue)
                {
                    switch (parameter.StorageType)
                    {
                        case StorageType.Double: target.Set(parameter.AsDouble()); break;
                        case StorageType.Integer: target.Set(parameter.AsInteger()); break;
                        case StorageType.String: target.Set(parameter.AsString()); break;
                        case StorageType.ElementId: target.Set(parameter.AsElementId()); break;
                    }
                }
            }
            Document.AddElement(copy);
            return copy;
        }

        internal virtual ElementType CreateCopy(string name)
        {
            return new ElementType(Document, (BuiltInCategory)(Category?.Id.IntegerValue ?? -1), name);
        }

        /// <summary>The stand-in renders nothing, so no type has a preview image (the host's answer for a type without
        /// one).</summary>
        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size)
        {
            return null;
        }
    }
}
