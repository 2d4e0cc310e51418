namespace MideLia.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// What a layer of a framed host is in the CNC export: the main frame, a secondary frame
    /// (battens), nailers, sidings, sheathing or panels, insulation or a membrane. It decides how
    /// the layer's members are named and which trimming and nailing the layer gets.
    /// </summary>
    public enum LayerDesignationType
    {
        MainFrame,
        SecondaryFrame,
        VerticalNailer,
        HorizontalNailer,
        VerticalSiding,
        HorizontalSiding,
        Sheathing,
        Panel,
        Insulation,
        Membrane
    }
}
