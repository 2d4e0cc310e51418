/*
 * Holds one frame configuration's settings (name, GUID, configuration type, bearing type, opening
 * type and opening-to-opening join type) as a plain data object. Its parameterless constructor and
 * public read/write properties let XmlSerializer create and fill it. The join type is excluded
 * from XML.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using System.Xml.Serialization;
using Config = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

public class FrameConfigurationData
{
    private string configurationName = "";
    private string configurationGUID = "";
    private Config.ConfigurationType ct;
    private BearingType bearingTypeOf;
    /// <summary>
    /// Starts as Invalid. An object read back from XML also holds Invalid, because the property is
    /// never serialized.
    /// </summary>
    private OpeningOpeningJoinType _openingToOpeningJoinType = OpeningOpeningJoinType.Invalid;

    /// <summary>
    /// XmlSerializer builds the object through this constructor and then sets the properties.
    /// Fields keep their initial values: empty strings and an Invalid join type.
    /// </summary>
    public FrameConfigurationData() { }

    /// <summary>
    /// Assigns through the properties. When the optional arguments are omitted, the opening type is
    /// Window and the join type is Invalid.
    /// </summary>
    public FrameConfigurationData(string configurationGUID, string confName, Config.ConfigurationType confType, BearingType bearingType,
        WallOpeningType openingsType = WallOpeningType.Window, OpeningOpeningJoinType openingToOpeningJoinType = OpeningOpeningJoinType.Invalid)
    {
        ConfigurationGUID = configurationGUID;
        ConfigurationName = confName;
        CT = confType;
        BearingTypeOf = bearingType;
        OpeningType = openingsType;
        OpeningToOpeningJoinType = openingToOpeningJoinType;
    }

    public string ConfigurationGUID
    {
        get => configurationGUID;
        set => configurationGUID = value;
    }

    public string ConfigurationName
    {
        get => configurationName;
        set => configurationName = value;
    }

    public Config.ConfigurationType CT
    {
        get => ct;
        set => ct = value;
    }

    public BearingType BearingTypeOf
    {
        get => bearingTypeOf;
        set => bearingTypeOf = value;
    }

    public WallOpeningType OpeningType { get; set; }

    [XmlIgnore]
    public OpeningOpeningJoinType OpeningToOpeningJoinType
    {
        get => _openingToOpeningJoinType;
        set => _openingToOpeningJoinType = value;
    }
}
