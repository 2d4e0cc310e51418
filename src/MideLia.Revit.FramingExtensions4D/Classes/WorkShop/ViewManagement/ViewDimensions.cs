using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Common.Persistance.ExtendedData;

namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    /// <summary>
    /// The annotation data a shop drawing view keeps on itself (in the view's extensible
    /// storage): the grid annotations placed in it.
    /// </summary>
    public class ViewDimensions
    {
        private static readonly GeneralElementSchema<ViewDimensions> Schema =
            new GeneralElementSchema<ViewDimensions>(new Guid("B3D8E4F1-6A27-4C95-8E1D-72F04A9C3B56"),
                "MideLiaViewDimensions", "Annotations placed in a shop drawing view", "ViewDimensions");

        /// <summary>
        /// XmlSerializer adds the instances it reads to this list, so it starts empty.
        /// </summary>
        public List<ViewGridInstance> GridAnnotationInstances { get; set; } = new List<ViewGridInstance>();

        /// <summary>
        /// The data stored on view, or new empty data when it holds none.
        /// </summary>
        public static ViewDimensions GetViewDimensions(View view)
        {
            ViewDimensions result = null;
            try
            {
                result = Schema.ReadInfo(view);
            }
            catch
            {
            }
            return result ?? new ViewDimensions();
        }

        /// <summary>
        /// Stores the data on view, replacing what it held.
        /// </summary>
        public void Persist(View view)
        {
            Schema.SaveInfo(view, this);
        }
    }
}
