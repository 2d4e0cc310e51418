using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    /// <summary>Elements placed on (hosted by) other elements.</summary>
    public static class HostUtils
    {
        /// <summary>
        /// The elements of the host's document whose host, as getHost reads it, is the given
        /// element; with recursive set, also the elements hosted by those, and so on.
        /// </summary>
        public static List<Element> GetHostedElements(Element host, Func<Element, Element> getHost, bool recursive)
        {
            var result = new List<Element>();
            if (host?.Document == null || getHost == null)
                return result;
            var candidates = new FilteredElementCollector(host.Document).WhereElementIsNotElementType().ToElements();
            var hosts = new List<Element> { host };
            while (hosts.Count > 0)
            {
                var hostIds = new HashSet<ElementId>(hosts.Select(x => x.Id));
                var found = candidates
                    .Where(x => !hostIds.Contains(x.Id) && result.All(r => r.Id != x.Id))
                    .Where(x => getHost(x) is Element h && hostIds.Contains(h.Id))
                    .ToList();
                result.AddRange(found);
                hosts = recursive ? found : new List<Element>();
            }
            return result;
        }
    }
}
