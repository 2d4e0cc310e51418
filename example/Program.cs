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
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Repository;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace MideLia.Example
{
    /// <summary>
    /// The host's part, and no more: loads the add-in named by the manifest, calls its OnStartup, builds a
    /// stand-in document from a model file, runs the commands of the named ribbon buttons in turn on it as the
    /// host does when a user clicks them in one session, and prints for each click the result, what the
    /// document gained, lost or changed and the files written.
    /// Usage: MideLia.Example.exe                      lists the buttons
    ///        MideLia.Example.exe BUTTON [MODEL] [PICK...] [+ BUTTON [PICK...]]...
    ///                                                 clicks the buttons in turn on the model; a click's PICKs
    ///                                                 are elements answered to its picks and selected before
    ///                                                 it: names (walls, assemblies, details by name, inserts by
    ///                                                 family) or ids as printed on "+" lines, each optionally
    ///                                                 with the point clicked, in mm (1053@422.5,0,2000); or
    ///                                                 dialog=ANSWER (OK, Cancel, Yes, No, CommandLink1...)
    ///                                                 answered, in turn, to the TaskDialogs and WinForms
    ///                                                 dialogs the click opens (a TaskDialog keeps its default,
    ///                                                 a WinForms dialog is cancelled, when no answer is left),
    ///                                                 a number typed into a WinForms dialog's text box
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

            List<List<string>> clicks = SplitClicks(args);
            string unknown = clicks.Select(click => click[0]).FirstOrDefault(name => !buttons.Any(b => b.Name == name || b.ItemText == name));
            if (unknown != null)
            {
                Console.Error.WriteLine("No button named " + unknown);
                return 2;
            }

            Document doc = new Document(app, "Example");
            string modelPath = Path.Combine(folder, "model.xml");
            if (clicks[0].Count > 1)
            {
                modelPath = clicks[0][1];
                clicks[0].RemoveAt(1);
            }
            var names = LoadModel(doc, modelPath);
            SaveFramingConfigurations(doc, modelPath);
            SaveSmartDetailsConfigurations(modelPath);
            SaveSheathingConfigurations(doc, modelPath);
            var uiApp = new UIApplication(app);
            AnswerDialogs();

            bool failed = false;
            foreach (List<string> click in clicks)
            {
                PushButton chosen = buttons.First(b => b.Name == click[0] || b.ItemText == click[0]);
                failed |= Click(uiApp, chosen, names, click.Skip(1).ToList()) == Result.Failed;
            }

            application.OnShutdown(controlled);
            return failed ? 1 : 0;
        }

        /// <summary>
        /// The clicks of the session: the arguments split at each "+" token, a button and its picks each (the
        /// first also with the model file).
        /// </summary>
        private static List<List<string>> SplitClicks(string[] args)
        {
            var clicks = new List<List<string>> { new List<string>() };
            foreach (string arg in args)
            {
                if (arg == ClickSeparator)
                {
                    clicks.Add(new List<string>());
                }
                else
                {
                    clicks.Last().Add(arg);
                }
            }
            return clicks.Where(click => click.Count > 0).ToList();
        }

        private const string ClickSeparator = "+";

        /// <summary>
        /// One click of the button as the host runs it: the picks are queued and are the selection the command
        /// finds, the dialog answers are queued; prints the Result, what the document gained, lost or changed
        /// and the files written.
        /// </summary>
        private static Result Click(UIApplication uiApp, PushButton chosen, Dictionary<string, Element> names, List<string> picks)
        {
            Document doc = uiApp.ActiveUIDocument.Document;
            QueuePicks(uiApp.ActiveUIDocument, names, picks.Where(a => !a.StartsWith(DialogAnswer)));
            QueueAnswers(picks.Where(a => a.StartsWith(DialogAnswer)));

            Dictionary<int, string> before = Snapshot(doc);
            DateTime started = DateTime.Now;

            var command = (IExternalCommand)Assembly.LoadFrom(chosen.AssemblyName).CreateInstance(chosen.ClassName);
            string message = string.Empty;
            Result result;
            try
            {
                result = command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            }
            catch (Exception e)
            {
                // As the host does, a command's exception fails the click and the session goes on.
                MethodBase thrower = new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
                message = $"{e.GetType().Name} in {thrower?.DeclaringType?.Name}.{thrower?.Name}: {e.Message}";
                result = Result.Failed;
            }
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
            foreach (var changed in after.Where(x => before.ContainsKey(x.Key) && before[x.Key] != x.Value))
            {
                Console.WriteLine("  ~ " + changed.Value);
            }
            foreach (string file in WrittenSince(started))
            {
                Console.WriteLine("  file " + file);
            }
            return result;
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
                                if (item.Attribute("Material") != null)
                                {
                                    symbol.Family.StructuralMaterialType = (StructuralMaterialType)Enum.Parse(typeof(StructuralMaterialType), (string)item.Attribute("Material"));
                                }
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
                            names[name] = doc.Create.NewFloor(Rectangle(item), new FilteredElementCollector(doc).OfClass(typeof(FloorType)).Cast<FloorType>().First(),
                                levels[(string)item.Attribute("Level")], false);
                            break;
                        case "Roof":
                            // A footprint rectangle as a floor's, of the default roof type; its first edge (from Start along
                            // x) defines the slope, Slope degrees.
                            FootPrintRoof roof = doc.Create.NewFootPrintRoof(Rectangle(item), levels[(string)item.Attribute("Level")],
                                new FilteredElementCollector(doc).OfClass(typeof(RoofType)).Cast<RoofType>().First(), out ModelCurveArray edges);
                            roof.set_DefinesSlope(edges.get_Item(0), true);
                            roof.set_SlopeAngle(edges.get_Item(0), (double)item.Attribute("Slope") * Math.PI / 180);
                            names[name] = roof;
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
                        case "Assembly":
                            List<ElementId> members = ((string)item.Attribute("Members")).Split(',').Select(m => names[m.Trim()].Id).ToList();
                            AssemblyInstance assembly = AssemblyInstance.Create(doc, members, doc.GetElement(members[0]).Category.Id);
                            AssemblyInstance sameType = new FilteredElementCollector(doc).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>()
                                .FirstOrDefault(a => a.AssemblyTypeName == (string)item.Attribute("Type"));
                            if (sameType == null)
                            {
                                assembly.AssemblyTypeName = (string)item.Attribute("Type");
                            }
                            else
                            {
                                ElementId created = assembly.GetTypeId();
                                assembly.ChangeTypeId(sameType.GetTypeId());
                                doc.Delete(created);
                            }
                            names[name] = assembly;
                            break;
                        case "Detail":
                            Curve along = ((LocationCurve)walls[(string)item.Attribute("Wall")].Location).Curve;
                            names[name] = doc.Create.NewFamilyInstance((Line)along, symbols[(string)item.Attribute("Family") + ": " + (string)item.Attribute("Type")], doc.ActiveView);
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
        /// the Plate type when given), with a type in each type row the window's check reads (that type for all
        /// framing, the plate type for its plates and free noggings, the stud type for the bracing), saved and made the default by what the window's OK does
        /// (WallPlusConfigRepository.PersistAsDefault) unless it is a steel one (ConfigType="Steel", which wall
        /// types link to their layers, saved only), and its default window framing (header, sill, kings and
        /// trimmers of the stud type). The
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
                // The common framing type rows: the stud type for all framing, its plates' type, the free
                // noggings of the plate type and the bracing of the stud type.
                config.DefaultCommonFramingSettings.UseForAllFramingElements = true;
                CheckTypeUtils.SetType(config.DefaultCommonFramingSettings, stud, true);
                CheckTypeUtils.SetType(config.DefaultCommonFramingSettings.HorizontalPlatesTypeInfo, plate, true);
                CheckTypeUtils.SetType(config.DefaultVerticalFreeNoggingInfo, plate, true);
                foreach (CommonTypeInfoBase bracing in new CommonTypeInfoBase[] { config.DefaultBracingInfo, config.DefaultCornerBracingInfo, config.DefaultBracingGroupSettings })
                {
                    CheckTypeUtils.SetType(bracing, stud, true);
                }
                if (configType == ConfigurationType.Wood)
                {
                    WallPlusConfigRepository.PersistAsDefault(config, doc);
                }
                else
                {
                    WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Persist(config, doc, null);
                }

                double width = stud.LookupParameter("b").AsDouble(), depth = stud.LookupParameter("h").AsDouble();
                var window = new FrameInfoOpeningConfig();
                window.HeaderTypeFamilyName = window.SillTypeFamilyName = window.KingTypeFamilyName = window.TrimmerTypeFamilyName = stud.FamilyName;
                window.HeaderTypeName = window.SillTypeName = window.KingTypeName = window.TrimmerTypeName = stud.Name;
                window.HeaderTypeUID = window.SillTypeUID = window.KingStudTypeUID = window.TrimmerStudTypeUID = stud.UniqueId;
                window.WidthHeader = window.WidthSill = window.WidthKing = window.WidthTrimmer = width;
                window.DepthHeader = window.DepthSill = window.DepthKing = window.DepthTrimmer = depth;
                window.ConfigurationName = "M_" + GlobalOpeningSettings.NonBearingWindowFrame;
                var windows = new FrameConfigurationData(config.GUID, config.ConfigurationName, configType, BearingType.NonBearing);
                window.Persist(windows, window.ConfigurationName);
            }
        }

        /// <summary>
        /// Saves the Smart Details configurations the model file says the user has saved (SmartDetailsConfiguration
        /// elements, as Name="Seals" FlipFacing="true": the rule of the first priority tab of the hosts' top and
        /// bottom faces flips the detail's facing), as the Smart Details configuration window saves them on OK: to
        /// the Smart Details folder, as the configuration the Smart Details button uses.
        /// </summary>
        public static void SaveSmartDetailsConfigurations(string path)
        {
            foreach (XElement item in XDocument.Load(path).Root.Elements("SmartDetailsConfiguration"))
            {
                var config = new SmartDetailsConfiguration { GUID = Guid.NewGuid().ToString(), ConfigurationName = (string)item.Attribute("Name") };
                var rule = (SDRule)new SmartDetailsTreeWindowVM(config).TreeNodes.Single(x => x.TAG == "LineTopBottomFaces").TabsProvider[0].Data;
                rule.DetailSettings.FlipFacing = (bool?)item.Attribute("FlipFacing") ?? false;
                SmartDetailsConfigurationRepository.GetRepository().Persist(config);
            }
        }

        /// <summary>
        /// Saves the sheathing configurations the model file says the user has saved (SheathingConfiguration
        /// elements, by name, with the sheet size given, lying and standing), as the sheathing configuration window saves them,
        /// and links the wall type layers that name one (Layer Sheathing="...") with it as sheathing layers, as
        /// the host type window does.
        /// </summary>
        public static void SaveSheathingConfigurations(Document doc, string path)
        {
            XElement model = XDocument.Load(path).Root;
            foreach (XElement item in model.Elements("SheathingConfiguration"))
            {
                var config = new SheathingConfigurationVM { ConfigurationName = (string)item.Attribute("Name"), GUID = Guid.NewGuid().ToString() };
                foreach (SheetDimensions sheet in new[] { config.SheatingDimensionSettings.Horizontal, config.SheatingDimensionSettings.Vertical })
                {
                    sheet.Length = Mm(item, "Length");
                    sheet.Width = Mm(item, "Width");
                }
                config.Persist();
                foreach (XElement type in model.Elements("WallType").Where(t => t.Elements("Layer").Any(l => (string)l.Attribute("Sheathing") == config.ConfigurationName)))
                {
                    WallType wallType = new FilteredElementCollector(doc).OfClass(typeof(WallType)).Cast<WallType>()
                        .First(t => t.Name == (string)type.Attribute("Name"));
                    var info = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfo(wallType);
                    List<XElement> layers = type.Elements("Layer").ToList();
                    foreach (HostObjectLayerConfigVM layer in info.LayerInfo.Where(l => (string)layers[l.Number - 1].Attribute("Sheathing") == config.ConfigurationName))
                    {
                        layer.FramingLayerType = FrameLayerType.Sheeting;
                        layer.SheathingConfigurationGUID = config.GUID;
                        layer.SheathingConfigurationName = config.ConfigurationName;
                    }
                    using (var transaction = new Transaction(doc, "Link layers"))
                    {
                        transaction.Start();
                        info.PersistOn(wallType);
                        transaction.Commit();
                    }
                }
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

        /// <summary>
        /// Queues the click's picks, in turn, and makes them the selection. A pick names an element (walls,
        /// assemblies and details by name, inserts by family) or gives its id (as printed on its "+" line), and
        /// may carry the point it is clicked at in millimetres: 1053@422.5,0,2000.
        /// </summary>
        private static void QueuePicks(UIDocument uiDoc, Dictionary<string, Element> names, IEnumerable<string> picks)
        {
            var references = new List<Reference>();
            uiDoc.Selection.QueuedPicks.Clear();
            uiDoc.Selection.QueuedPickPoints.Clear();
            uiDoc.Selection.QueuedMultiPicks.Clear();
            foreach (string[] pick in picks.Select(p => p.Split('@')))
            {
                Element element = names.TryGetValue(pick[0], out Element named) ? named
                    : (int.TryParse(pick[0], out int id) ? uiDoc.Document.GetElement(new ElementId(id)) : null)
                      ?? throw new ArgumentException("No element named or numbered " + pick[0]);
                references.Add(new Reference(element));
                uiDoc.Selection.QueuedPicks.Enqueue(references.Last());
                uiDoc.Selection.QueuedPickPoints.Enqueue(pick.Length > 1 ? Point(pick[1]) : null);
            }
            uiDoc.Selection.QueuedMultiPicks.Enqueue(references);
            uiDoc.Selection.SetElementIds(references.Select(r => r.ElementId).ToList());
        }

        private const string DialogAnswer = "dialog=";

        /// <summary>
        /// Queues the click's dialog answers, in turn, for the TaskDialogs and the WinForms dialogs the command
        /// opens: a TaskDialog button or command link (Ok, Cancel, Yes, No, CommandLink1...) or a WinForms
        /// DialogResult (OK, Cancel, Abort, Retry, Ignore, Yes, No), which share their numbers; a number, which is
        /// typed into a WinForms dialog's text box (dialog=300 dialog=OK); any other answer is the text a WinForms
        /// dialog's button starts with (dialog=Update), which is clicked.
        /// </summary>
        public static void QueueAnswers(IEnumerable<string> answers)
        {
            TaskDialog.QueuedAnswers.Clear();
            ButtonAnswers.Clear();
            TypedAnswers.Clear();
            foreach (string answer in answers.Select(a => a.Substring(DialogAnswer.Length)))
            {
                if (double.TryParse(answer, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                {
                    TypedAnswers.Enqueue(answer);
                }
                else if (Enum.TryParse(answer, true, out TaskDialogResult result))
                {
                    TaskDialog.QueuedAnswers.Enqueue(result);
                }
                else if (Enum.TryParse(answer, true, out System.Windows.Forms.DialogResult dialogResult))
                {
                    TaskDialog.QueuedAnswers.Enqueue((TaskDialogResult)(int)dialogResult);
                }
                else
                {
                    ButtonAnswers.Enqueue(answer);
                }
            }
        }

        private static readonly Queue<string> ButtonAnswers = new Queue<string>();

        private static readonly Queue<string> TypedAnswers = new Queue<string>();

        /// <summary>
        /// Answers the WinForms dialogs the command opens, as a user would click: once the dialog's
        /// message loop is idle, the next number answer is typed into its text box, if it has one, then the button
        /// the next button answer names is clicked, else it is closed with the next answer queued (Cancel when none
        /// is left).
        /// Without a display (DISPLAY unset) no WinForms window can open, and nothing is hooked.
        /// </summary>
        public static void AnswerDialogs()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                return;
            }
            System.Windows.Forms.Application.Idle += (sender, e) =>
            {
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                    .Where(f => f.Modal && f.Visible && f.DialogResult == System.Windows.Forms.DialogResult.None).ToList())
                {
                    System.Windows.Forms.TextBox box = Controls(form).OfType<System.Windows.Forms.TextBox>().FirstOrDefault();
                    if (box != null && TypedAnswers.Count > 0)
                    {
                        box.Text = TypedAnswers.Dequeue();
                        Console.WriteLine($"  dialog \"{form.Text}\": typed {box.Text}");
                    }
                    System.Windows.Forms.Button button = ButtonAnswers.Count == 0 ? null : Controls(form).OfType<System.Windows.Forms.Button>()
                        .FirstOrDefault(b => b.Text.Replace("&", "").StartsWith(ButtonAnswers.Peek(), StringComparison.OrdinalIgnoreCase));
                    if (button != null)
                    {
                        Console.WriteLine($"  dialog \"{form.Text}\": {ButtonAnswers.Dequeue()} ({button.Text.Replace("&", "")})");
                        button.PerformClick();
                        continue;
                    }
                    var answer = TaskDialog.QueuedAnswers.Count > 0
                        ? (System.Windows.Forms.DialogResult)(int)TaskDialog.QueuedAnswers.Dequeue()
                        : System.Windows.Forms.DialogResult.Cancel;
                    Console.WriteLine($"  dialog \"{form.Text}\": {answer}");
                    form.DialogResult = answer;
                }
            };
        }

        private static IEnumerable<System.Windows.Forms.Control> Controls(System.Windows.Forms.Control parent)
        {
            return parent.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        private static Dictionary<int, string> Snapshot(Document doc)
        {
            return new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
                .Concat(new FilteredElementCollector(doc).WhereElementIsElementType().ToElements())
                .ToDictionary(e => e.Id.IntegerValue, Describe);
        }

        /// <summary>
        /// An element as a click prints it: class, id and name, where it lies in millimetres (the ends of its
        /// line, its point, or a part's box) and, for a family instance, the way it faces.
        /// </summary>
        private static string Describe(Element e)
        {
            string text = $"{e.GetType().Name} {e.Id.IntegerValue} {e.Name}";
            Curve curve = e is AnalyticalModel analytical ? (analytical.IsSingleCurve() ? analytical.GetCurve() : null) : (e.Location as LocationCurve)?.Curve;
            if (curve != null)
            {
                text += $" from {Mm(curve.GetEndPoint(0))} to {Mm(curve.GetEndPoint(1))}";
            }
            else if (e.Location is LocationPoint point)
            {
                text += $" at {Mm(point.Point)}";
            }
            else if (e is Part && e.get_BoundingBox(null) is BoundingBoxXYZ box)
            {
                text += $" from {Mm(box.Min)} to {Mm(box.Max)}";
            }
            return e is FamilyInstance instance ? text + $" facing {Coordinates(instance.FacingOrientation, 1)}" : text;
        }

        private static string Mm(XYZ point) => Coordinates(point, MmToFeet);

        private static string Coordinates(XYZ point, double unit)
        {
            return string.Join(",", new[] { point.X, point.Y, point.Z }.Select(v => Math.Round(v / unit, 1).ToString(CultureInfo.InvariantCulture)));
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
            return Point((string)item.Attribute(attribute));
        }

        /// <summary>A point given in millimetres as "x,y" or "x,y,z".</summary>
        private static XYZ Point(string text)
        {
            double[] xyz = text.Split(',')
                .Select(v => double.Parse(v, CultureInfo.InvariantCulture) * MmToFeet).Concat(new[] { 0.0 }).ToArray();
            return new XYZ(xyz[0], xyz[1], xyz[2]);
        }

        /// <summary>The closed rectangle from the item's Start to its End (opposite corners), from Start along x first.</summary>
        private static CurveArray Rectangle(XElement item)
        {
            XYZ a = Point(item, "Start"), b = Point(item, "End");
            XYZ[] corners = { a, new XYZ(b.X, a.Y, 0), b, new XYZ(a.X, b.Y, 0) };
            var outline = new CurveArray();
            for (int i = 0; i < corners.Length; i++)
            {
                outline.Append(Line.CreateBound(corners[i], corners[(i + 1) % corners.Length]));
            }
            return outline;
        }
    }
}
