using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Measure;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs
{
    /// <summary>
    /// Everything measured in one run, a MeasurementInfo per rule tab, before it is drawn.
    /// </summary>
    public class SystemMeasurementInfo
    {
        public SystemMeasurementInfo()
        {
            MeasureInfos = new List<MeasurementInfo>();
        }

        public List<MeasurementInfo> MeasureInfos { get; set; }

        public IEnumerable<Measurement> AllMeasurements
        {
            get { return MeasureInfos.SelectMany(i => i.Measurements); }
        }
    }
}
