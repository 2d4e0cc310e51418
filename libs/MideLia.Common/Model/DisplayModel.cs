namespace MideLia.Common.Model
{
    /// <summary>
    /// An item shown in a list by Name and known by Id, e.g. a configuration group.
    /// </summary>
    public class DisplayModel
    {
        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }

        public string Name { get; set; }

    }
}
