/*
 * Keeps a list of pairs that link a Revit element to an element inserted for it, so callers can
 * add pairs and remove one by its inserted element's UniqueId.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
namespace MideLia.ElementExtentions.StorageClasses
{
    public class InsertedElementData
    {
        public List<InsertedElementDataItem> Items;

        public InsertedElementData()
        {
            Items = new List<InsertedElementDataItem>();
        }

        public InsertedElementDataItem AddItem(Element RelatedElement, Element InsertedElement)
        {
            InsertedElementDataItem item = new InsertedElementDataItem();
            item.RelatedElement = RelatedElement;
            item.InsertedElement = InsertedElement;
            // Routing through the other overload puts this pair under the same null-list guard.
            AddItem(item);
            return item;
        }

        public void AddItem(InsertedElementDataItem item)
        {
            if(Items == null)
            {
                Items = new List<InsertedElementDataItem>();
            }
            Items.Add(item);
        }

        public void Delete(Element Inserted)
        {
            if (Items != null)
            {
                foreach (var item in Items)
                {
                    // Only the first match is removed; returning right after Remove stops the
                    // foreach from moving on over the changed list.
                    if (item.InsertedElement.UniqueId == Inserted.UniqueId)
                    {
                        Items.Remove(item);
                        return;
                    }
                }
            }
        }
    }
}
