using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Example;
using Xunit;

// The add-in keeps its settings in AppDomain data, shared by every test: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MideLia.Tests
{
    /// <summary>
    /// A stand-in document built from the example's model file, as the example host builds it.
    /// </summary>
    public class Model
    {
        public Model()
        {
            // A new document, as a host opens one: the framing types the add-in keeps of the document it framed first
            // (GLOBAL_SETTINGS.GlobalBeamsCache) are another test's, so they go.
            MideLia.Revit.FramingExtensions4D.GLOBAL_SETTINGS.GlobalBeamsCache = null;
            App = new Application();
            Doc = new Document(App, "Test");
            Named = Program.LoadModel(Doc, File);
            UiApp = new UIApplication(App);
        }

        /// <summary>The example's model file.</summary>
        public static string File => Path.Combine(Path.GetDirectoryName(new Uri(typeof(Model).Assembly.CodeBase).LocalPath), "model.xml");

        public Application App { get; }

        public Document Doc { get; }

        public UIApplication UiApp { get; }

        public Dictionary<string, Element> Named { get; }
    }
}
