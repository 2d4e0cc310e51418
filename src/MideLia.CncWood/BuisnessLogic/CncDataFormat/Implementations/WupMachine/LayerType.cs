namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// Where a layer of a WUP element lies: sheathing on the front (outside) face, the frame
    /// itself, or sheathing on the back (inside) face. Back layers are worked from the opposite
    /// face, so their depths change sign.
    /// </summary>
    public enum LayerType
    {
        front,
        frame,
        back
    }
}
