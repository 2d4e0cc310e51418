using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Settings;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace MideLia.Example
{
    /// <summary>
    /// The host's part, and no more: loads the add-in named by the manifest, calls its OnStartup, builds a
    /// stand-in document from a model file, runs the command of the named ribbon button as the host does, and
    /// prints the result, what the document gained or lost and the files written.
    /// Usage: MideLia.Example.exe                      lists the buttons
    ///        MideLia.Example.exe BUTTON [MODEL] [PICK...]   runs a button on the model; PICKs are element names
    ///                                                 (walls by name, inserts by family) answered to the picks,
    ///                                                 or dialog=ANSWER (OK, Cancel, Yes, No...) answered, in
    ///                                                 turn, to the WinForms dialogs the command opens (Cancel
    ///                                                 when no answer is left)
    /// </summary>
    public static class Program
    {
        private const double MmToFeet = 1 / 304.8;

        public static int Main(string[] args)
        {
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            XElement addIn = XDocument.Load(Path.Combine(folder, "MideLia.addin")).Root.Element("AddIn");
            Assembly addInAssembly = Assembly.LoadFrom(Path.Combine(folder, addIn.Element("Assembly").Value));
            var application = (IExternalApplication)addInAssembly.CreateInstance(addIn.Element("FullClassName").Value);

            var app = new Application();
            var controlled = new UIControlledApplication(new ControlledApplication(app));
            Console.WriteLine("OnStartup: " + application.OnStartup(controlled));

            List<PushButton> buttons = controlled.RibbonTabNames
                .SelectMany(tab => controlled.GetRibbonPanels(tab))
                .SelectMany(panel => panel.GetItems().OfType<PushButton>())
                .ToList();
            if (args.Length == 0)
            {
                foreach (string tab in controlled.RibbonTabNames)
                {
                    foreach (RibbonPanel panel in controlled.GetRibbonPanels(tab))
                    {
                        foreach (PushButton button in panel.GetItems().OfType<PushButton>())
                        {
                            Console.WriteLine($"{tab} / {panel.Name} / {button.Name}: {button.ItemText} ({button.ClassName})");
                        }
                    }
                }
                application.OnShutdown(controlled);
                return 0;
            }

            PushButton chosen = buttons.FirstOrDefault(b => b.Name == args[0] || b.ItemText == args[0]);
            if (chosen == null)
            {
                Console.Error.WriteLine("No button named " + args[0]);
                return 2;
            }

            Document doc = new Document(app, "Example");
            string modelPath = args.Length > 1 ? args[1] : Path.Combine(folder, "model.xml");
            var names = LoadModel(doc, modelPath);
            SaveFramingConfigurations(doc, modelPath);
            var uiApp = new UIApplication(app);
            QueuePicks(uiApp.ActiveUIDocument, names, args.Skip(2).Where(a => !a.StartsWith(DialogAnswer)));
            AnswerDialogs(args.Skip(2).Where(a => a.StartsWith(DialogAnswer)));

            Dictionary<int, string> before = Snapshot(doc);
            DateTime started = DateTime.Now;

            var command = (IExternalCommand)Assembly.LoadFrom(chosen.AssemblyName).CreateInstance(chosen.ClassName);
            string message = string.Empty;
            Result result = command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            Console.WriteLine($"{chosen.ItemText}: {result}{(string.IsNullOrEmpty(message) ? "" : " - " + message)}");

            Dictionary<int, string> after = Snapshot(doc);
            foreach (var added in after.Where(x => !before.ContainsKey(x.Key)))
            {
                Console.WriteLine("  + " + added.Value);
            }
            foreach (var removed in before.Where(x => !after.ContainsKey(x.Key)))
            {
                Console.WriteLine("  - " + removed.Value);
            }
            foreach (string file in WrittenSince(started))
            {
                Console.WriteLine("  file " + file);
            }

            application.OnShutdown(controlled);
            return result == Result.Failed ? 1 : 0;
        }

        /// <summary>
        /// Reads the model file into the document through the API's own creation calls. Returns the elements
        /// by the names the picks use.
        /// </summary>
        public static Dictionary<string, Element> LoadModel(Document doc, string path)
        {
            XElement model = XDocument.Load(path).Root;
            var names = new Dictionary<string, Element>();
            var levels = new Dictionary<string, Level>();
            var wallTypes = new Dictionary<string, WallType>();
            var walls = new Dictionary<string, Wall>();
            var symbols = new Dictionary<string, FamilySymbol>();
            WallType basic = new FilteredElementCollector(doc).OfClass(typeof(WallType)).Cast<WallType>().First();

            using (var transaction = new Transaction(doc, "Model"))
            {
                transaction.Start();
                foreach (XElement item in model.Elements())
                {
                    string name = (string)item.Attribute("Name");
                    switch (item.Name.LocalName)
                    {
                        case "Level":
                            Level level = Level.Create(doc, Mm(item, "Elevation"));
                            level.Name = name;
                            levels[name] = level;
                            break;
                        case "WallType":
                            var wallType = (WallType)basic.Duplicate(name);
                            var layers = item.Elements("Layer").Select(layer => new CompoundStructureLayer(Mm(layer, "Width"),
                                (MaterialFunctionAssignment)Enum.Parse(typeof(MaterialFunctionAssignment), (string)layer.Attribute("Function")),
                                ElementId.InvalidElementId)).ToList();
                            wallType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(layers));
                            wallTypes[name] = wallType;
                            if (item.Attribute("Framing") != null)
                            {
                                // The framing configuration the type links to its structure layer, by name.
                                HostObjectAttrbutesAndLayerInfo link = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfo(wallType);
                                HostObjectLayerConfigVM structure = link.LayerInfo.First(x => x.Function == nameof(MaterialFunctionAssignment.Structure));
                                structure.FramingLayerType = FrameLayerType.Frame;
                                structure.FramingConfigurationName = (string)item.Attribute("Framing");
                                link.PersistOn(wallType);
                            }
                            break;
                        case "Family":
                            foreach (XElement type in item.Elements("Type"))
                            {
                                doc.LoadFamilySymbol(name + ".rfa", (string)type.Attribute("Name"), out FamilySymbol symbol);
                                symbol.Family.FamilyCategory = Category.GetCategory(doc,
                                    (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), (string)item.Attribute("Category")));
                                symbol.Activate();
                                symbol.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM).Set(Mm(type, "Width"));
                                symbol.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).Set(Mm(type, "Height"));
                                symbols[name + ": " + symbol.Name] = symbol;
                            }
                            SetTypeParameters(doc, item);
                            break;
                        case "Wall":
                            XYZ start = Point(item, "Start"), end = Point(item, "End");
                            Wall wall = Wall.Create(doc, Line.CreateBound(start, end), wallTypes[(string)item.Attribute("Type")].Id,
                                levels[(string)item.Attribute("Level")].Id, Mm(item, "Height"), 0, false, false);
                            walls[name] = wall;
                            names[name] = wall;
                            if (item.Attribute("LocationLine") != null)
                            {
                                wall.get_Parameter(BuiltInParameter.WALL_KEY_REF_PARAM).Set(
                                    (int)Enum.Parse(typeof(WallLocationLine), (string)item.Attribute("LocationLine")));
                            }
                            break;
                        case "Floor":
                            // A rectangle from Start to End (opposite corners) of the default floor type on its level.
                            XYZ a = Point(item, "Start"), b = Point(item, "End");
                            XYZ[] corners = { a, new XYZ(b.X, a.Y, 0), b, new XYZ(a.X, b.Y, 0) };
                            var outline = new CurveArray();
                            for (int i = 0; i < corners.Length; i++)
                            {
                                outline.Append(Line.CreateBound(corners[i], corners[(i + 1) % corners.Length]));
                            }
                            names[name] = doc.Create.NewFloor(outline, new FilteredElementCollector(doc).OfClass(typeof(FloorType)).Cast<FloorType>().First(),
                                levels[(string)item.Attribute("Level")], false);
                            break;
                        case "Insert":
                            Wall host = walls[(string)item.Attribute("Wall")];
                            Curve axis = ((LocationCurve)host.Location).Curve;
                            XYZ at = axis.GetEndPoint(0) + (axis.GetEndPoint(1) - axis.GetEndPoint(0)).Normalize() * Mm(item, "Offset");
                            FamilySymbol insertType = symbols[(string)item.Attribute("Family") + ": " + (string)item.Attribute("Type")];
                            FamilyInstance insert = doc.Create.NewFamilyInstance(at, insertType, host,
                                (Level)doc.GetElement(host.LevelId), StructuralType.NonStructural);
                            insert.get_Parameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM).Set(Mm(item, "Sill"));
                            names[(string)item.Attribute("Family")] = insert;
                            break;
                    }
                }
                transaction.Commit();
            }
            return names;
        }

        /// <summary>
        /// Saves the framing configurations the model file says the user has saved (FramingConfiguration
        /// elements naming the family and type of the studs, as Family="Stud" Type="45 x 145"), as the framing
        /// configuration window saves them: a configuration whose studs and plates are of that type (its plates of
        /// the Plate type when given), made the default unless it is a steel one (ConfigType="Steel", which wall
        /// types link to their layers), and its default window framing (header, sill, kings and trimmers of the
        /// stud type). The
        /// saved configurations name the types by their UniqueId, which is the document's own, so they are
        /// saved for each document built.
        /// </summary>
        public static void SaveFramingConfigurations(Document doc, string path)
        {
            foreach (XElement item in XDocument.Load(path).Root.Elements("FramingConfiguration"))
            {
                FamilySymbol stud = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .First(x => x.FamilyName == (string)item.Attribute("Family") && x.Name == (string)item.Attribute("Type"));
                ConfigurationType configType = item.Attribute("ConfigType") == null ? ConfigurationType.Wood
                    : (ConfigurationType)Enum.Parse(typeof(ConfigurationType), (string)item.Attribute("ConfigType"));
                FamilySymbol plate = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .FirstOrDefault(x => x.FamilyName == (string)item.Attribute("Family") && x.Name == (string)item.Attribute("Plate")) ?? stud;
                var config = new FrameConfigurationInfo((string)item.Attribute("Name"));
                config.DefaultCommonFramingSettings.ConfigType = configType;
                config.DefaultVerticalStudsInfo.Block = new CustomConnectionBase();
                config.DefaultVerticalStudsInfo.Block.Definition.Items.Add(new CustomJoinItemWithType
                {
                    TypeDefinition = new SerializedTypeByDepth(stud),
                    JoinItemDefinition = new ItemInJoinVm { Count = 1, DepthByLayer = true }
                });
                CheckTypeUtils.SetType(config.TopPlateSettings.Block, plate, true);
                CheckTypeUtils.SetType(config.BottomPlateSettings.Block, plate, true);
                WallPlusConfigRepository repository = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
                repository.Persist(config, doc, null);
                if (configType == ConfigurationType.Wood)
                {
                    repository.DefaultConfigInfo.ConfigurationName = config.ConfigurationName;
                    repository.DefaultConfigInfo.Persist();
                }

                double width = stud.LookupParameter("b").AsDouble(), depth = stud.LookupParameter("h").AsDouble();
                var window = new FrameInfoOpeningConfig();
                window.HeaderTypeFamilyName = window.SillTypeFamilyName = window.KingTypeFamilyName = window.TrimmerTypeFamilyName = stud.FamilyName;
                window.HeaderTypeName = window.SillTypeName = window.KingTypeName = window.TrimmerTypeName = stud.Name;
                window.HeaderTypeUID = window.SillTypeUID = window.KingStudTypeUID = window.TrimmerStudTypeUID = stud.UniqueId;
                window.WidthHeader = window.WidthSill = window.WidthKing = window.WidthTrimmer = width;
                window.DepthHeader = window.DepthSill = window.DepthKing = window.DepthTrimmer = depth;
                var windows = new FrameConfigurationData(config.GUID, config.ConfigurationName, configType, BearingType.NonBearing);
                window.Persist(windows, "M_" + GlobalOpeningSettings.NonBearingWindowFrame);
            }
        }

        /// <summary>
        /// The family's own parameters, which the format lists as Parameter elements: type parameters (lengths,
        /// e.g. a framing section's b and h), to which each Type gives a value as an attribute of the same name,
        /// and instance parameters (Instance="true", of the ParameterType given by Type, e.g. Integer), which
        /// the add-in writes on the instances. The stand-in can't read the family file, so they reach the types
        /// and instances as shared parameters bound to the category.
        /// </summary>
        private static void SetTypeParameters(Document doc, XElement family)
        {
            List<XElement> declared = family.Elements("Parameter").ToList();
            List<string> parameters = declared.Where(p => !((bool?)p.Attribute("Instance") ?? false)).Select(p => (string)p.Attribute("Name")).ToList();
            if (declared.Count == 0)
            {
                return;
            }
            string file = doc.Application.SharedParametersFilename;
            doc.Application.SharedParametersFilename = Path.Combine(Path.GetTempPath(), "model-" + Guid.NewGuid() + ".txt");
            DefinitionGroup group = doc.Application.OpenSharedParameterFile().Groups.Create((string)family.Attribute("Name"));
            var categories = new CategorySet();
            categories.Insert(Category.GetCategory(doc, (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), (string)family.Attribute("Category"))));
            foreach (XElement parameter in declared)
            {
                bool instance = (bool?)parameter.Attribute("Instance") ?? false;
                ParameterType type = parameter.Attribute("Type") == null ? ParameterType.Length
                    : (ParameterType)Enum.Parse(typeof(ParameterType), (string)parameter.Attribute("Type"));
                Definition definition = group.Definitions.Create(new ExternalDefinitionCreationOptions((string)parameter.Attribute("Name"), type));
                doc.ParameterBindings.Insert(definition, instance ? (Binding)new InstanceBinding(categories) : new TypeBinding(categories),
                    BuiltInParameterGroup.PG_GEOMETRY);
            }
            File.Delete(doc.Application.SharedParametersFilename);
            doc.Application.SharedParametersFilename = file;
            foreach (XElement type in family.Elements("Type"))
            {
                FamilySymbol symbol = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                    .First(s => s.FamilyName == (string)family.Attribute("Name") && s.Name == (string)type.Attribute("Name"));
                parameters.ForEach(name => symbol.LookupParameter(name).Set(Mm(type, name)));
            }
        }

        private static void QueuePicks(UIDocument uiDoc, Dictionary<string, Element> names, IEnumerable<string> picks)
        {
            List<Reference> references = picks.Select(p => new Reference(names[p])).ToList();
            foreach (Reference reference in references)
            {
                uiDoc.Selection.QueuedPicks.Enqueue(reference);
            }
            uiDoc.Selection.QueuedMultiPicks.Enqueue(references);
        }

        private const string DialogAnswer = "dialog=";

        /// <summary>
        /// Answers the WinForms dialogs the command opens, as a user would click: once the dialog's
        /// message loop is idle, it is closed with the next answer given (Cancel when none is left).
        /// Without a display (DISPLAY unset) no WinForms window can open, and nothing is hooked.
        /// </summary>
        private static void AnswerDialogs(IEnumerable<string> answers)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                return;
            }
            var queue = new Queue<System.Windows.Forms.DialogResult>(answers.Select(a =>
                (System.Windows.Forms.DialogResult)Enum.Parse(typeof(System.Windows.Forms.DialogResult), a.Substring(DialogAnswer.Length), true)));
            System.Windows.Forms.Application.Idle += (sender, e) =>
            {
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                    .Where(f => f.Modal && f.Visible && f.DialogResult == System.Windows.Forms.DialogResult.None).ToList())
                {
                    System.Windows.Forms.DialogResult answer = queue.Count > 0 ? queue.Dequeue() : System.Windows.Forms.DialogResult.Cancel;
                    Console.WriteLine($"  dialog \"{form.Text}\": {answer}");
                    form.DialogResult = answer;
                }
            };
        }

        private static Dictionary<int, string> Snapshot(Document doc)
        {
            return new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
                .Concat(new FilteredElementCollector(doc).WhereElementIsElementType().ToElements())
                .ToDictionary(e => e.Id.IntegerValue, e => $"{e.GetType().Name} {e.Id.IntegerValue} {e.Name}");
        }

        private static IEnumerable<string> WrittenSince(DateTime started)
        {
            var roots = new[]
            {
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                Directory.GetCurrentDirectory()
            };
            return roots.Where(Directory.Exists).Distinct()
                .SelectMany(root => Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                .Where(file => File.GetLastWriteTime(file) >= started)
                .Distinct();
        }

        private static double Mm(XElement item, string attribute)
        {
            return double.Parse((string)item.Attribute(attribute), CultureInfo.InvariantCulture) * MmToFeet;
        }

        private static XYZ Point(XElement item, string attribute)
        {
            double[] xy = ((string)item.Attribute(attribute)).Split(',')
                .Select(v => double.Parse(v, CultureInfo.InvariantCulture) * MmToFeet).ToArray();
            return new XYZ(xy[0], xy[1], 0);
        }
    }
}
