namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel2D
{
    /// <summary>
    /// Which documents a rule looks for elements in: the current one, the linked ones, or both.
    /// </summary>
    public enum DocumentsType
    {
        CurrentDocument,
        LinkedDocuments,
        LikedAndCurrentDocuments
    }
}
