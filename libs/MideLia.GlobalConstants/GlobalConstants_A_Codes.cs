namespace MideLia.GlobalConstants
{
    /// <summary>
    /// Shared code constants of the add-in, imported with "using static". The first-commit files
    /// that import it use none of its members, so it holds none.
    /// </summary>
    public static class GlobalConstants_A_Codes
    {
    }
}
