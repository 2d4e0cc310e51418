using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;

namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    /// <summary>
    /// A host type with the framing settings of each of its layers (which kind of framing, which
    /// framing and sheathing configuration). Stored as XML under the "HostObjectLayerInfo" key of
    /// the type's string dictionary entity.
    /// </summary>
    public class HostObjectAttrbutesAndLayerInfo : HostObjAttributesInfoExtended
    {
        public const string StorageKey = "HostObjectLayerInfo";

        public HostObjectAttrbutesAndLayerInfo()
        {
        }

        /// <summary>
        /// The settings of the type's layers, one row a layer.
        /// </summary>
        public List<HostObjectLayerConfigVM> LayerInfo { get; set; } = new List<HostObjectLayerConfigVM>();

        /// <summary>
        /// The row stored for the given layer of the host, or null when the layer has none.
        /// </summary>
        public HostObjectLayerConfigVM FindInConfig(Document doc, CompoundStructureLayerInfo layer)
        {
            if (layer == null || LayerInfo == null)
                return null;
            return LayerInfo.FirstOrDefault(x => x != null && LayerComparer.IsEqual(doc, x, layer));
        }

        /// <summary>
        /// Reads the layer settings stored on the host type (no preview picture is made), and
        /// matches each row with the type's current layers (TmpLayerInfo). Rows whose layer no
        /// longer exists are kept without a layer. Null when the type has no stored settings.
        /// layers: the host's layers to match with; null reads them from the type.
        /// </summary>
        public static HostObjectAttrbutesAndLayerInfo GetHostObjectLinkInfoUpdatedLightweightVersion(
            HostObjAttributes hostType, IList<CompoundStructureLayerInfo> layers = null)
        {
            if (hostType == null)
                return null;

            HostObjectAttrbutesAndLayerInfo info = Read(hostType);
            if (info == null)
                return null;

            info.FrameHostType = hostType;
            info.Name = hostType.Name;
            info.UniqueId = hostType.UniqueId;
            if (info.LayerInfo == null)
                info.LayerInfo = new List<HostObjectLayerConfigVM>();

            IList<CompoundStructureLayerInfo> hostLayers = layers ?? GetTypeLayers(hostType);
            foreach (HostObjectLayerConfigVM row in info.LayerInfo.Where(x => x != null))
            {
                row.TmpLayerInfo = hostLayers.FirstOrDefault(x => LayerComparer.IsEqual(hostType.Document, row, x));
            }

            return info;
        }

        /// <summary>
        /// The layer settings of the host type as the host-type window edits them: the stored
        /// settings (matched with the type's layers), with a new row for every layer of the type
        /// that has none yet (no framing, no configuration linked).
        /// </summary>
        public static HostObjectAttrbutesAndLayerInfo GetHostObjectLinkInfo(HostObjAttributes hostType)
        {
            if (hostType == null)
                return null;

            IList<CompoundStructureLayerInfo> hostLayers = GetTypeLayers(hostType);
            HostObjectAttrbutesAndLayerInfo info = GetHostObjectLinkInfoUpdatedLightweightVersion(hostType, hostLayers)
                                                   ?? new HostObjectAttrbutesAndLayerInfo
                                                   {
                                                       FrameHostType = hostType,
                                                       Name = hostType.Name,
                                                       UniqueId = hostType.UniqueId
                                                   };
            foreach (CompoundStructureLayerInfo layer in hostLayers)
            {
                if (info.LayerInfo.Any(x => x != null && x.TmpLayerInfo == layer))
                    continue;
                info.LayerInfo.Add(new HostObjectLayerConfigVM
                {
                    Function = layer.Layer.Function.ToString(),
                    Number = layer.LayerIndexByLayer,
                    Material = LayerComparer.GetMaterialName(hostType.Document, layer.Layer.MaterialId),
                    // Shown in millimetres.
                    Thickness = (layer.Layer.Width * 304.8).ToString("0.##", CultureInfo.InvariantCulture),
                    IsInCoreBoundary = layer.IsCore,
                    TmpLayerInfo = layer
                });
            }
            return info;
        }

        /// <summary>
        /// Stores the layer settings on the host type, as XML under StorageKey of the type's
        /// string dictionary entity (other entries of the entity are kept). Needs an open
        /// transaction.
        /// </summary>
        public void PersistOn(HostObjAttributes hostType)
        {
            Schema schema = StudDataPersistance.GetOrCreateSchema();
            Entity entity = hostType.GetEntity(schema);
            IDictionary<string, string> dict = null;
            if (entity != null && entity.IsValid())
                dict = entity.Get<IDictionary<string, string>>(StudDataPersistance.FieldName);
            else
                entity = new Entity(schema);
            dict = dict == null ? new Dictionary<string, string>() : new Dictionary<string, string>(dict);
            dict[StorageKey] = MideLia.Utilities.SerializationUtils.Serializer.SerializeXml(this);
            entity.Set(StudDataPersistance.FieldName, dict);
            hostType.SetEntity(entity);
        }

        private static HostObjectAttrbutesAndLayerInfo Read(Element hostType)
        {
            try
            {
                Schema schema = StudDataPersistance.GetSchema();
                if (schema == null)
                    return null;
                Entity entity = hostType.GetEntity(schema);
                if (entity == null || !entity.IsValid())
                    return null;
                IDictionary<string, string> dict = entity.Get<IDictionary<string, string>>(StudDataPersistance.FieldName);
                string xml;
                if (dict == null || !dict.TryGetValue(StorageKey, out xml) || string.IsNullOrWhiteSpace(xml))
                    return null;
                return MideLia.Utilities.SerializationUtils.Serializer.DeserializeXml(xml,
                    typeof(HostObjectAttrbutesAndLayerInfo), true) as HostObjectAttrbutesAndLayerInfo;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The layers of the type's compound structure, exterior first; empty without one.
        /// </summary>
        private static List<CompoundStructureLayerInfo> GetTypeLayers(HostObjAttributes hostType)
        {
            var result = new List<CompoundStructureLayerInfo>();
            CompoundStructure structure = hostType.GetCompoundStructure();
            if (structure == null)
                return result;
            for (int i = 0; i < structure.LayerCount; i++)
                result.Add(new CompoundStructureLayerInfo(null, structure, i));
            return result;
        }
    }
}
