/*
 * Runs the add-in's start-up and shutdown on a controlled application, checking that each loadable
 * command type gets one push button and that the library path is added and then removed again. It
 * then executes the element info and help commands, with console output captured.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.FramingExtensions4D.Classes.StartUp;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>The start: what the host does at start-up and on a button click.</summary>
    public class StartTests
    {
        /// <summary>
        /// Reflection over a type can throw TypeLoadException when its dependencies can't load;
        /// such types count as non-commands instead of failing the test.
        /// </summary>
        private static bool IsCommand(Type type)
        {
            try
            {
                return typeof(IExternalCommand).IsAssignableFrom(type) && !type.IsAbstract;
            }
            catch (TypeLoadException)
            {
                // A WPF window type, which Mono can't load.
                return false;
            }
        }

        [Fact]
        public void StartupBuildsAButtonForEveryCommandAndRegistersTheLibrary()
        {
            var controlled = new UIControlledApplication(new ControlledApplication(new Application()));
            var application = new FramingExtensionsApplication();

            Assert.Equal(Result.Succeeded, application.OnStartup(controlled));

            // Collects the class name of every push button on every panel of every ribbon tab;
            // other kinds of ribbon item are ignored.
            var buttons = controlled.RibbonTabNames.SelectMany(tab => controlled.GetRibbonPanels(tab))
                .SelectMany(panel => panel.GetItems().OfType<PushButton>()).Select(b => b.ClassName).ToList();
            Type[] types;
            try
            {
                types = typeof(FramingExtensionsApplication).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // WPF types don't load under Mono; the commands do.
                types = e.Types.Where(t => t != null).ToArray();
            }
            var commands = types.Where(IsCommand).Select(t => t.FullName);
            // Comparing sorted lists rather than sets also catches a command with two buttons, or
            // a button that names no command.
            Assert.Equal(commands.OrderBy(x => x), buttons.OrderBy(x => x));
            Assert.True(controlled.ControlledApplication.GetLibraryPaths().ContainsKey("T4B " + FramingExtensionsApplication.LibraryDisplayName));

            // Shutdown has to take the library path off again, so the entry added at start-up
            // doesn't outlive the add-in.
            application.OnShutdown(controlled);
            Assert.False(controlled.ControlledApplication.GetLibraryPaths().ContainsKey("T4B " + FramingExtensionsApplication.LibraryDisplayName));
        }

        [Fact]
        public void ElementInfoCommandReportsThePickedInsertOnItsHost()
        {
            var model = new Model();
            UIDocument uiDoc = model.UiApp.ActiveUIDocument;
            // The queued reference answers the command's next multi-element pick, so it reports on
            // the window without any user input.
            uiDoc.Selection.QueuedMultiPicks.Enqueue(new[] { new Reference(model.Named["Window"]) });
            string message = null;
            var shown = new StringWriter();
            TextWriter console = Console.Out;
            // The command writes its report to the console, so the output goes to a StringWriter
            // and is restored in the finally block even if Execute throws, which keeps later
            // tests' output intact.
            Console.SetOut(shown);
            Result result;
            try
            {
                result = new MideLia.Revit.FramingExtensions4D.Classes.Commands.ElementInfoCommand()
                    .Execute(new ExternalCommandData(model.UiApp), ref message, new ElementSet());
            }
            finally
            {
                Console.SetOut(console);
            }

            Assert.Equal(Result.Succeeded, result);
            Assert.Contains("host Timber 145", shown.ToString());
        }

        [Fact]
        public void HelpOpensTheReadMeRegisteredAtStartUp()
        {
            var controlled = new UIControlledApplication(new ControlledApplication(new Application()));
            new FramingExtensionsApplication().OnStartup(controlled);
            string message = null;

            // The address the command hands to the shell: the README shipped beside the assembly.
            string help = MideLia.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl();
            // Start-up registers the README beside the add-in assembly as the help address, so
            // that file has to exist for the command to open it.
            Assert.Equal(Path.Combine(FramingExtensionsApplication.AddinFolder, "README.md"), help);
            Assert.True(File.Exists(help));
            Assert.Equal(Result.Succeeded, new MideLia.Revit.FramingExtensions4D.Classes.Commands.HelpCommand()
                .Execute(new ExternalCommandData(new UIApplication(new Application())), ref message, new ElementSet()));
        }
    }
}
