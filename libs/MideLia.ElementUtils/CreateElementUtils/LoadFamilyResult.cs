namespace MideLia.ElementUtils.CreateElementUtils
{
    /// <summary>What loading a family symbol did.</summary>
    public enum LoadFamilyResult
    {
        /// <summary>The type was in the document already and was used as it was.</summary>
        AlreadyLoaded,

        /// <summary>The family or type was loaded from the file.</summary>
        Loaded,

        /// <summary>The file has no type of that name.</summary>
        SymbolNotFound
    }
}
