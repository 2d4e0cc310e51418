namespace MideLia.CncWood.Service.Frame.LayeredFrame
{
    /// <summary>
    /// The nailing settings a sheathing layer is exported with: the sheathing nailing of its
    /// configuration and which sheathing layer it is on its side of the core (1 is the one on
    /// the frame, 2 the one on top of it, ...).
    /// </summary>
    public class SheathingLayerConfig
    {
        public SheathingLayerConfig(SheathingNailingConfiguration nailingConfiguration, int sheathingLayerNumber)
        {
            NailingConfiguration = nailingConfiguration ?? new SheathingNailingConfiguration();
            SheathingLayerNumber = sheathingLayerNumber;
        }

        public SheathingNailingConfiguration NailingConfiguration { get; }

        public int SheathingLayerNumber { get; }
    }
}
