// Stands in for the host's API (Autodesk.Revit.DB.BindingMap, Binding, ElementBinding, InstanceBinding, TypeBinding):
// project parameters bound to categories; every element of those categories (instances or types) carries them.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class BindingMap
    {
        private readonly Document _document;
        private readonly List<KeyValuePair<Definition, ElementBinding>> _bindings = new List<KeyValuePair<Definition, ElementBinding>>();

        internal BindingMap(Document document)
        {
            _document = document;
        }

        public bool Contains(Definition key) => _bindings.Any(b => b.Key == key);

        public bool Insert(Definition key, Binding item)
        {
            return Insert(key, item, BuiltInParameterGroup.PG_TEXT);
        }

        public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            if (Contains(key) || _bindings.Any(b => b.Key.Name == key.Name) || !(item is ElementBinding binding))
            {
                return false;
            }
            key.ParameterGroup = parameterGroup;
            _bindings.Add(new KeyValuePair<Definition, ElementBinding>(key, binding));
            // Bindings are added here without an open transaction, which Revit requires for this
            // change.
            foreach (var element in _document.AllElements())
            {
                Apply(element);
            }
            return true;
        }

        /// <summary>Adds the bound parameters an element of a bound category lacks.</summary>
        internal void Apply(Element element)
        {
            var category = element.Category;
            if (category == null)
            {
                return;
            }
            foreach (var binding in _bindings)
            {
                var forTypes = binding.Value is TypeBinding;
                if (forTypes == element is ElementType && binding.Value.Categories.Contains(category))
                {
                    element.AddParameter(binding.Key);
                }
            }
        }
    }

    public abstract class Binding
    {
    }

    public abstract class ElementBinding : Binding
    {
        protected ElementBinding(CategorySet categories)
        {
            Categories = categories;
        }

        public CategorySet Categories { get; set; }
    }

    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding(CategorySet categories)
            : base(categories)
        {
        }
    }

    public class TypeBinding : ElementBinding
    {
        public TypeBinding(CategorySet categories)
            : base(categories)
        {
        }
    }
}
