namespace Ac.Products
{
    /// <summary>
    /// A component as installed on this machine: its id and the folder its program runs from.
    /// </summary>
    public class InstalledComponent
    {
        public string Id { get; set; }

        public string ProgramLocation { get; set; }
    }
}
