using System;
using System.Collections.Generic;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model;
using MideLia.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A named Smart Dimensions configuration: the line settings and the rules in priority order
    /// (the first rule whose category matches an element measures it). Stored as an XML file.
    /// </summary>
    public class MeasureConfiguration : IConfigurationFile
    {
        public MeasureConfiguration()
        {
            ID = Guid.NewGuid();
            Name = string.Empty;
            Settings = new MeasurementSettings();
            Rules = new List<MeasureRule>();
        }

        public string Name { get; set; }

        public Guid ID { get; set; }

        public MeasurementSettings Settings { get; set; }

        public List<MeasureRule> Rules { get; set; }
    }
}
