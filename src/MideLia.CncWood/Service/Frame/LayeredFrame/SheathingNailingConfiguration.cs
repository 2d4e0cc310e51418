using System.Collections.Generic;

namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// The per-layer values of the sheathing nailing. A value that has no item is not set, and the
    /// export uses its own default for it.
    /// </summary>
    public class SheathingNailingConfiguration
    {
        public List<NailingConfigItem> ConfigItems { get; set; } = new List<NailingConfigItem>();
    }
}
