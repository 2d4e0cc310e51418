/*
 * Describes one framing type as stored in a configuration: family name, type name, Revit UniqueId,
 * width, depth and rotation flags. UpdateTypeInfo resolves the UniqueId to a FamilySymbol in a
 * document and copies the family and type names from it. It also records the first automatic
 * resolution and any later different one for types that were first missing from the project.
 * UpdateFromRuleParameters reads the type, size and rotation for one numbered layer from a
 * rule-parameter collection. Fields marked XmlIgnore hold runtime state only and are empty after
 * deserialization.
 */
using System;
using System.Linq;
using System.Text;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Ac.Mui;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    public class SerializedType
    {
        /// <summary>
        /// Set by other code when the stored type was missing from the project. While it is null,
        /// UpdateTypeInfo records neither FirstAutoSet nor FixedByUserSelection.
        /// </summary>
        [XmlIgnore]
        OriginalTypeInfoNotFoundInCurrentProject _originallyNotFoundInProject = null;

        [XmlIgnore]
        OriginalTypeInfoNotFoundInCurrentProject _fixedByUserSelection = null;

        [XmlIgnore]
        OriginalTypeInfoNotFoundInCurrentProject _firstAutoSet = null;

        private string typeFamilyName = "";

        private string typeName = "";

        /// <summary>
        /// When set, assigning TypeUID resolves the new id against this document at once. Every
        /// constructor shown leaves it null.
        /// </summary>
        [XmlIgnore]
        public Document _doc = null;
        [XmlIgnore]
        public bool FoundInCurrentProject = false;
        private string typeUID = "";

        private double width = 0.0;
        private double depth = 0.0;
        private bool rotate180 = false;
        private bool rotate90 = false;

        #region Properties
        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject OriginallyNotFoundInProject { get => _originallyNotFoundInProject; set => _originallyNotFoundInProject = value; }

        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject FixedByUserSelection { get => _fixedByUserSelection; set => _fixedByUserSelection = value; }
        [XmlIgnore]
        public OriginalTypeInfoNotFoundInCurrentProject FirstAutoSet { get => _firstAutoSet; set => _firstAutoSet = value; }
        public string TypeFamilyName { get => typeFamilyName; set => typeFamilyName = value; }

        public string TypeName { get => typeName; set => typeName = value; }

        /// <summary>
        /// Setting the id with _doc set triggers UpdateTypeInfo, which may replace the family and
        /// type names and change the id to the symbol's UniqueId.
        /// </summary>
        public string TypeUID
        {
            get => typeUID;
            set
            {
                typeUID = value;
                if (_doc != null)
                {
                    UpdateTypeInfo(_doc);
                }
            }
        }

        public double Width { get => width; set => width = value; }

        public double Depth { get => depth; set => depth = value; }

        public bool Rotate180 { get => rotate180; set => rotate180 = value; }

        public bool Rotate90 { get => rotate90; set => rotate90 = value; }

        [XmlIgnore]
        public string FamilyAndTypeName
        {
            get
            {
                // When the type name is the localized "-- None --" item, that text is shown alone
                // instead of being prefixed with a family name.
                if (TypeName == Localization.GetString("globalListItemNone", "-- None --"))
                {
                    return Localization.GetString("globalListItemNone", "-- None --");
                }
                return
                    TypeFamilyName + ": " + TypeName;
            }
            set
            {
                typeName = value;
            }
        }
        #endregion Properties

        #region Constructors

        public SerializedType()
        {
        }

        /// <summary>
        /// Rotate90 is not taken by this constructor and stays false.
        /// </summary>
        public SerializedType(string typeFamilyName, string typeName, string typeUID, double width, double depth, bool rotate180)
        {
            this.typeFamilyName = typeFamilyName;
            this.typeName = typeName;
            this.typeUID = typeUID;
            this.width = width;
            this.depth = depth;
            this.rotate180 = rotate180;
        }

        /// <summary>
        /// Copy constructor; like the constructor it calls, it does not copy Rotate90 or the
        /// XmlIgnore tracking fields.
        /// </summary>
        public SerializedType(SerializedType serializedType) : this(serializedType.TypeFamilyName, serializedType.TypeName, serializedType.TypeUID, serializedType.Width, serializedType.Depth, serializedType.Rotate180)
        {
        }

        /// <summary>
        /// Reads names, UniqueId and sizes from the symbol, with depth from GetH and width from
        /// GetB. _doc is still null here, so setting TypeUID does not resolve anything. A null
        /// symbol leaves all defaults in place.
        /// </summary>
        public SerializedType(FamilySymbol symbol)
        {
            if (symbol != null)
            {
                TypeFamilyName = symbol.FamilyName;
                TypeName = symbol.Name;
                TypeUID = symbol.UniqueId;
                Depth = FramingBeamUtils.GetH(symbol);
                Width = FramingBeamUtils.GetB(symbol);
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Updates the Type Name and Type Family Name from Type ID of the serialized item
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="nullifyIfIdInvalid"></param>
        /// <returns>Returns the family symbol found for the type uid</returns>
        public FamilySymbol UpdateTypeInfo(Document doc, bool nullifyIfIdInvalid = false)
        {
            // Looks up the element by TypeUID. If it is a FamilySymbol, the names are refreshed
            // from it; otherwise they are left unchanged. The symbol, or null, is returned, and
            // any exception also returns null.
            try
            {
                var fsReal = ElementUtils.CollectorUtils.GetElement(doc, TypeUID) as FamilySymbol;
                UpdateTypeInfo(fsReal);

                // With nullifyIfIdInvalid, a TypeUID of exactly "-1" clears both names. An empty
                // or whitespace id leaves them as they are.
                if (nullifyIfIdInvalid)
                {
                    if (!string.IsNullOrWhiteSpace(TypeUID))
                    {
                        if (TypeUID == "-1")
                        {
                            TypeFamilyName = string.Empty;
                            TypeName = string.Empty;
                        }
                    }
                    
                }
                return fsReal;
            }
            catch
            {
            }
                return null;
        }

        /// <summary>
        /// No effect for a null symbol.
        /// </summary>
        private void UpdateTypeInfo(FamilySymbol fsReal)
        {
            if (fsReal != null)
            {
                TypeFamilyName = fsReal.Family.Name;
                TypeName = fsReal.Name;
                // The backing field is written here, not TypeUID, because the property setter
                // would call UpdateTypeInfo(_doc) again.
                typeUID = fsReal.UniqueId;

                TypeFamilyName = fsReal.Family.Name;
                TypeName = fsReal.Name;

                // For a type that was missing at first, the first successful resolution is stored
                // as FirstAutoSet. A later resolution to a different type is stored as
                // FixedByUserSelection, and one that matches FirstAutoSet changes nothing.
                if (OriginallyNotFoundInProject != null)
                {
                    if (this.FirstAutoSet == null)
                    {
                        FirstAutoSet = new OriginalTypeInfoNotFoundInCurrentProject(this);
                    }
                    else if (!FirstAutoSet.IsEqaulTo(this))
                    {
                        FixedByUserSelection = new OriginalTypeInfoNotFoundInCurrentProject(this);
                    }
                }
            }
        }

        /// <summary>
        /// Parameter names are built from groupName and the 1-based index. For example, group
        /// "Header" with index 2 reads "HeaderruleBeamType2" (which must also have Group "Header"),
        /// "HeaderruleWidth2" and "HeaderruleDepth2". Rotation names carry no group prefix:
        /// "ruleRotate180SerializedItem2" and the optional "ruleRotate90" + "2". A missing type,
        /// width, depth or 180 parameter throws, is caught, and stops the update, leaving the
        /// values already set.
        /// </summary>
        public virtual void UpdateFromRuleParameters(MideLia.Revit.WPFStyles.ObservableCollections.ObservableCollectionEx<RuleParameterExtended> ruleParameters, string groupName, int index, Document doc)
        {
            try
            {


                var nr = index.ToString();

                var typeRP = ruleParameters.ToList().Find(x => x.Name == groupName + "ruleBeamType" + nr && x.Group == groupName);

                FamilySymbol realBeamType = null;

                // The type is set and resolved before the sizes because the unit types used to
                // read width and depth come from the resolved symbol.
                TypeUID = typeRP.ValueString;
                realBeamType = UpdateTypeInfo(doc);


                var bParameterUnitType = FramingBeamUtils.GetBParameterUnitType(realBeamType);
                var hParameterUnitType = FramingBeamUtils.GetHParameterUnitType(realBeamType);

                // The current Width and Depth are passed to the conversion call along with the
                // document and the symbol's unit type.
                Width = ruleParameters.First(x => x.Name == groupName + "ruleWidth" + nr).GetValueDoubleFromDoubleOfFractional(doc, bParameterUnitType, Width);
                Depth = ruleParameters.First(x => x.Name == groupName + "ruleDepth" + nr).GetValueDoubleFromDoubleOfFractional(doc, hParameterUnitType, Depth);

                Rotate180 = ruleParameters.First(x => x.Name == "ruleRotate180SerializedItem" + nr).GetValueBoolean();

                // Kept in a separate try so that a collection without a ruleRotate90 parameter
                // still keeps the values set above.
                try
                {
                    Rotate90 = ruleParameters.First(x => x.Name == "ruleRotate90" + nr).GetValueBoolean();
                }
                catch
                {

                }
            }
            catch
            {

            }
        }

        #endregion Methods
    }
}
