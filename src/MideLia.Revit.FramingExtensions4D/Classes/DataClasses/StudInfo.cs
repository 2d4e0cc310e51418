/*
 * Links a stud element to its frame host and its opening by UniqueId strings. It stores that link
 * on the element as XML under the "StudInfo" key of a string dictionary held in an
 * ExtensibleStorage entity. StudDataPersistance supplies the schema: writers call
 * GetOrCreateSchema, and readers call GetSchema and treat a null schema as "no data". Writing goes
 * through MideLia.Revit.Extentions.Utilities.Serializer and reading through
 * MideLia.Utilities.SerializationUtils.Serializer, so both must agree on the XML format.
 * PersistElementParameters reads an existing record, attaches a parameter snapshot and writes it
 * back. Exceptions are swallowed throughout, so failures surface only as null or false results.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Peristance;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.HostUtils;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Utilities.SerializationUtils;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using MideLia.ElementUtils;
using MideLia.Utilities.Extentions.IOExtentions;
using MideLia.ElementUtils.StorageClasses;
using Autodesk.Revit.DB.Structure;
using static MideLia.Revit.FramingExtensions4D.Classes.Utils.HostUtils.OpeningInfo;
using static MideLia.Revit.FramingExtensions4D.Classes.Utils.HostUtils.OpeningInfo.WallOpeningInfo;
using MideLia.ElementUtils.StorageClasses.GeometryStorageClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Layers;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.HostUtils.CcSipping;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class StudInfo
    {
        #region Public Properties

        /// <summary>
        /// Filled only by PersistElementParameters; null otherwise.
        /// </summary>
        public ElementPersistedParameters PersistedParameters;

        public string OpeningUID
        {
            get { return _openingUid; }
            set { _openingUid = value; }
        }

        public string FrameUID
        {
            get { return _frameUid; }
            set { _frameUid = value; }
        }

        public string StudUid
        {
            get { return _studUid; }
            set { _studUid = value; }
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Empty strings rather than null, so an unset opening reads as "no opening data" in
        /// StudInfoHasOpeningData.
        /// </summary>
        private string _frameUid = "";
        private string _openingUid = "";
        private string _studUid = "";

        #endregion

        #region Constructors

        public StudInfo()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The wall UID becomes FrameUID; StudUid stays empty until it is set.
        /// </summary>
        public StudInfo(string wallUID, string openingUID)
        {
            _frameUid = wallUID;
            _openingUid = openingUID;
        }

        /// <summary>
        /// With a null element, StudUid stays empty and the instance PersistOn fails inside its try
        /// block, so nothing is stored.
        /// </summary>
        public static void PersistOn(Element element, string wallUID, string openingUID)
        {
            var si = new StudInfo(wallUID, openingUID);
            if (element != null)
            {
                si.StudUid = element.UniqueId;
            }
            si.PersistOn(element);
        }

        /// <summary>
        /// Reuses an existing valid entity and its dictionary, so other keys on the element survive
        /// and only "StudInfo" is replaced. SetEntity changes the document, so Revit requires an
        /// open transaction; without one, the exception is swallowed and nothing is written.
        /// </summary>
        public void PersistOn(Element element)
        {
            try
            {
                Autodesk.Revit.DB.ExtensibleStorage.Schema schema = StudDataPersistance.GetOrCreateSchema();
                if (schema != null)
                {
                    Autodesk.Revit.DB.ExtensibleStorage.Entity entity =
                        new Autodesk.Revit.DB.ExtensibleStorage.Entity(schema);
                    Autodesk.Revit.DB.ExtensibleStorage.Entity existingEntity = element.GetEntity(schema);
                    IDictionary<string, string> dict = new Dictionary<string, string>();
                    var field = schema.GetField(StudDataPersistance.FieldName);
                    // When there is no valid entity, the new entity and the empty dictionary
                    // created above are used.
                    if (existingEntity.IsValid())
                    {
                        entity = existingEntity;
                        dict = entity.Get<IDictionary<string, string>>(field);
                    }

                    if (dict.ContainsKey("StudInfo"))
                    {
                        dict["StudInfo"] = MideLia.Revit.Extentions.Utilities.Serializer.SerializeXml(this);
                    }
                    else
                    {
                        dict.Add("StudInfo", MideLia.Revit.Extentions.Utilities.Serializer.SerializeXml(this));
                    }

                    // The updated dictionary must be set on the entity and the entity written back
                    // with SetEntity; without these two steps the change is not kept on the
                    // element.
                    entity.Set(field, dict);

                    element.SetEntity(entity);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns an instance of studinfo from the element's entity - if present.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static StudInfo GetStudInfoFromElement(Element element)
        {
            // Stays null when the element or schema is missing, when no valid entity exists, or
            // when the entity lacks a "StudInfo" key (the indexer throws and the inner catch
            // absorbs it).
            StudInfo si = null;
            try
            {
                if (element != null)
                {
                    Autodesk.Revit.DB.ExtensibleStorage.Schema schema = StudDataPersistance.GetSchema();
                    if (schema != null)
                    {
                        Autodesk.Revit.DB.ExtensibleStorage.Entity existingEntity = element.GetEntity(schema);
                        if (existingEntity != null && existingEntity.IsValid())
                        {
                            IDictionary<string,string> dict = existingEntity.Get<IDictionary<string, string>>(StudDataPersistance.FieldName);
                          
                            try
                            {
                                si = MideLia.Utilities.SerializationUtils.Serializer.DeserializeXml(dict["StudInfo"],
                                    typeof(StudInfo), true) as StudInfo;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch
            { }
                return si;
        }
        #region Peristance

        /// <summary>
        /// True for any valid entity of this schema, even one without a readable "StudInfo" entry.
        /// A true result therefore does not ensure that GetStudInfoFromElement returns an object.
        /// </summary>
        public static bool HasStudInfo(Element element)
        {
            try
            {

                if (element != null)
                {
                    Autodesk.Revit.DB.ExtensibleStorage.Schema schema = StudDataPersistance.GetSchema();
                    if (schema != null)
                    {
                        Autodesk.Revit.DB.ExtensibleStorage.Entity existingEntity = element.GetEntity(schema);

                        if (existingEntity != null && existingEntity.IsValid())
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            { }
            return false;
        }

        public static bool HasNoStudInfo(Element element)
        {
            return !HasStudInfo(element);
        }

        #endregion Peristance

        /// <summary>
        /// Acts only on elements that already carry a readable StudInfo. It replaces the stored
        /// record with one that includes a fresh parameter snapshot.
        /// </summary>
        public static void PersistElementParameters(Element element)
        {
            if (element != null)
            {
                StudInfo si = GetStudInfoFromElement(element);
                if (si != null)
                {
                    si.PersistedParameters = new ElementPersistedParameters(element);
                    si.PersistOn(element);
                }
            }
        }

        /// <summary>
        /// Returns null when FrameUID resolves to nothing or the lookup or FramingHost construction
        /// throws.
        /// </summary>
        public FramingHost GetFrameHost(Document doc)
        {
            try
            {
                Element framingHostElement = CollectorUtils.GetElement(doc, this.FrameUID);
                if (framingHostElement != null)
                {
                    return new FramingHost(framingHostElement);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Has no try/catch, so unlike GetFrameHost, exceptions from the lookup reach the caller.
        /// </summary>
        public Element GetFrameHostAsElement(Document doc)
        {
            var fhostE = CollectorUtils.GetElement(doc, this.FrameUID);
            return fhostE;
        }

        public Element GetOpening(Document doc)
        {
            try
            {
                var openE = CollectorUtils.GetElement(doc, OpeningUID);
                return openE;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// A blank or whitespace-only OpeningUID counts as no opening. An element without StudInfo
        /// gives false.
        /// </summary>
        public static bool StudInfoHasOpeningData(Element element)
        {
            StudInfo si = GetStudInfoFromElement(element);
            if (si != null)
            {
                return !string.IsNullOrWhiteSpace(si.OpeningUID);
            }

            return false;
        }

        #region Functional Commands

        /// <summary>
        /// Deletes the whole entity for the schema, including any dictionary keys other than
        /// "StudInfo". A null element or missing schema ends in a swallowed exception.
        /// </summary>
        public static void Remove(Element element)
        {
            try
            {
                element.DeleteEntity(StudDataPersistance.GetSchema());
            }
            catch
            {
            }
        }

        #endregion

        #endregion Public Methods



    }
}
