/*
 * A Revit selection filter that admits only elements with an extensible-storage entity, for the
 * schema the provider supplies, whose "name" field holds a non-null Guid-to-string map; every
 * reference is accepted.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Filters
{
	public class DimensionFilter : ISelectionFilter
	{
		private IProvider<Schema> _schemaProvider;

		public DimensionFilter(IProvider<Schema> schemaProvider)
		{
			_schemaProvider = schemaProvider;
		}

		#region ISelectionFilter Members

		public bool AllowElement(Element elem)
		{
			return ContainsMapping(elem, "name");
		}

		public bool AllowReference(Reference reference, XYZ position)
		{
			return true;
		}

		#endregion

		protected bool ContainsMapping(Element element, string name)
		{
			var entity = GetEntity(element);
			// An element with no entity for the schema, or an invalid one, is rejected before any
			// field is read.
			if (entity == null || !entity.IsValid())
				return false;

			return entity.Get<IDictionary<Guid, string>>(name) != null;
		}

		protected Entity GetEntity(Element element)
		{
			var schema = _schemaProvider.Provide();
			return element.GetEntity(schema);
		}
	}
}
