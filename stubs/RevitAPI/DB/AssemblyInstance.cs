// Stands in for the host's API (Autodesk.Revit.DB.AssemblyInstance, AssemblyType): a named group of member elements;
// instances with the same members' arrangement share an assembly type.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        private List<ElementId> _memberIds = new List<ElementId>();
        private Transform _transform = Transform.Identity;

        private AssemblyInstance(Document document)
            : base(document, BuiltInCategory.OST_Assemblies)
        {
        }

        public string AssemblyTypeName
        {
            get => Document.GetElement(TypeId)?.Name;
            set => Document.GetElement(TypeId).Name = value;
        }

        public override string Name
        {
            get => AssemblyTypeName ?? base.Name;
            set => base.Name = value;
        }

        public static AssemblyInstance Create(Document document, ICollection<ElementId> assemblyMemberIds, ElementId namingCategoryId)
        {
            if (assemblyMemberIds == null || assemblyMemberIds.Count == 0)
            {
                throw new Exceptions.ArgumentException("An assembly needs members.");
            }
            // An unknown naming category gives a type named "Assembly" plus a count here, with no
            // check. Revit instead throws an ArgumentException when the naming category is not
            // valid for the members.
            var category = document.Settings.Categories[(BuiltInCategory)namingCategoryId.IntegerValue];
            var count = document.GetElementsOfType(typeof(AssemblyType)).Count + 1;
            var type = new AssemblyType(document, (category?.Name ?? "Assembly") + " " + count.ToString("000"));
            document.AddElement(type);
            var instance = new AssemblyInstance(document) { TypeId = type.Id };
            instance.SetMemberIds(assemblyMemberIds);
            var origin = instance.GetExtentPoints().ToList();
            if (origin.Count > 0)
            {
                instance._transform = Transform.CreateTranslation(new XYZ(origin.Min(p => p.X), origin.Min(p => p.Y), origin.Min(p => p.Z)));
            }
            document.AddElement(instance);
            return instance;
        }

        public ICollection<ElementId> GetMemberIds()
        {
            return _memberIds.Where(id => Document.GetElement(id) != null).ToList();
        }

        public void SetMemberIds(ICollection<ElementId> memberIds)
        {
            foreach (var id in _memberIds)
            {
                var old = Document.GetElement(id);
                if (old != null)
                {
                    old.AssemblyInstanceId = ElementId.InvalidElementId;
                }
            }
            _memberIds = memberIds.ToList();
            foreach (var id in _memberIds)
            {
                var member = Document.GetElement(id) ?? throw new Exceptions.ArgumentException("A member is not in the document.");
                member.AssemblyInstanceId = Id;
            }
        }

        public Transform GetTransform() => new Transform(_transform);

        internal override IEnumerable<XYZ> GetExtentPoints()
        {
            return GetMemberIds().Select(id => Document.GetElement(id)).SelectMany(e => e.GetExtentPoints());
        }
    }

    public class AssemblyType : ElementType
    {
        internal AssemblyType(Document document, string name)
            : base(document, BuiltInCategory.OST_Assemblies, name)
        {
        }

        public override string FamilyName => "Assembly";
    }
}
