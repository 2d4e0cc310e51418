/*
 * Reads and writes a PartSplitInfo record in the extended data of a Revit element.
 * PartSplitInfoSchemaProvider defines the schema identity; PartSplitInfoProvider hands it to its
 * base class, which supplies the reading side, while SetValue and ClearPersistedData save or
 * remove data through that same schema.
 */
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using MideLia.Common.Persistance.ExtendedData;
using System;
using MideLia.ElementUtils.PersistanceUtils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    public class PartSplitInfoSchemaProvider : IProvider<GeneralElementSchema<PartSplitInfo>>
    {
        public GeneralElementSchema<PartSplitInfo> Provide()
        {
            return new GeneralElementSchema<PartSplitInfo>(new Guid("840F8810-2C66-4AA4-A34E-34189FE033EE"), "Tools4Revit_Sheating_Panleling_Schema", "Entity for persisting splited part information", "SheathingPanelingPartInformation");
        }

    }//class

    public class PartSplitInfoProvider : InfoFromExtendedDataSchemaProvider<PartSplitInfo>, IValueSetter<Element, PartSplitInfo>
    {
        public PartSplitInfoProvider() : base(new PartSplitInfoSchemaProvider())
        {
        }

        /// <summary>
        /// Returns true even when no schema provider is set and nothing is saved.
        /// </summary>
        public bool SetValue(Element element, PartSplitInfo info)
        {
            PersistanceSchemaProvider?.Provide().SaveInfo(element, info);
            return true;
        }

        /// <summary>
        /// Likewise reports true whether or not anything was deleted.
        /// </summary>
        public bool ClearPersistedData(Element element)
        {
            PersistanceSchemaProvider?.Provide().DeleteAllFrom(element);
            return true;
        }
    }//class
}
