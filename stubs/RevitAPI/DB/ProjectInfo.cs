// Stands in for the host's API (Autodesk.Revit.DB.ProjectInfo): the project's information element.
namespace Autodesk.Revit.DB
{
    public class ProjectInfo : Element
    {
        internal ProjectInfo(Document document)
            : base(document, BuiltInCategory.INVALID)
        {
            Name = "Project Information";
            foreach (var name in new[] { "Project Name", "Project Number", "Project Address", "Client Name", "Project Status",
                                         "Building Name", "Author", "Organization Name", "Project Issue Date" })
            {
                // They are added with BuiltInParameter.INVALID in this stub, unlike the host,
                // where each is a built-in parameter such as PROJECT_NUMBER.
                AddParameter(BuiltInParameter.INVALID, name, ParameterType.Text, string.Empty, BuiltInParameterGroup.PG_IDENTITY_DATA);
            }
        }

        private string Get(string name) => LookupParameter(name).AsString();

        private void Put(string name, string value) => LookupParameter(name).Set(value);

        public string Number { get => Get("Project Number"); set => Put("Project Number", value); }
        public string BuildingName { get => Get("Building Name"); set => Put("Building Name", value); }

        public override string Name
        {
            get => LookupParameter("Project Name")?.AsString() ?? base.Name;
            set
            {
                var parameter = LookupParameter("Project Name");
                if (parameter == null)
                {
                    base.Name = value;
                }
                else
                {
                    parameter.Set(value);
                }
            }
        }
    }
}
