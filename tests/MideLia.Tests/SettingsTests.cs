/*
 * Checks the per-user settings services: XML files written and read through ApplicationData under
 * the product folder the base class sets for each test, the first free numbered file name, renamed
 * library path entries, and help addresses looked up through ConfigAppDomain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ac.Products;
using Autodesk.Revit.ApplicationServices;
using MideLia.Utilities.AppDomainUtils;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 19: the add-in settings, per-user files and library paths.</summary>
    public class SettingsTests : OwnSettingsFolderTests
    {
        /// <summary>
        /// Public with a parameterless constructor so the XML serializer can write and read it.
        /// </summary>
        public class Setting
        {
            public string Name { get; set; }

            public double Spacing { get; set; }
        }

        [Fact]
        public void SettingsFileIsWrittenUnderTheConfiguredProductAndReadBack()
        {
            ApplicationData.SerializeXml(new Setting { Name = "studs", Spacing = 600 }, "setting.xml");

            // The returned path may use backslashes, so they are swapped for the platform
            // separator before the prefix is compared.
            Assert.StartsWith(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Product),
                ApplicationData.GetFilePath("setting.xml").Replace('\\', Path.DirectorySeparatorChar));
            var read = (Setting)ApplicationData.DeserializeXml(typeof(Setting), "setting.xml");
            Assert.Equal("studs", read.Name);
            Assert.Equal(600, read.Spacing);
            // A file that was never written reads back as null rather than throwing.
            Assert.Null(ApplicationData.DeserializeXml(typeof(Setting), "missing.xml"));
        }

        [Fact]
        public void AddIndexPicksTheFirstFreeNumberedName()
        {
            ApplicationData.SerializeXml(new Setting(), "a.xml");
            ApplicationData.SerializeXml(new Setting(), "a1.xml");

            // With a.xml and a1.xml already present, the first free numbered name is a2.xml.
            string free = ApplicationData.GetFileName("a.xml", ApplicationData.FileExistsAction.AddIndex);

            Assert.Equal("a2.xml", Path.GetFileName(free.Replace('\\', Path.DirectorySeparatorChar)));
        }

        [Fact]
        public void LibraryPathReplacesOlderNamesOfTheSameLibrary()
        {
            var controlled = new Autodesk.Revit.UI.UIControlledApplication(new ControlledApplication(new Application()));
            controlled.ControlledApplication.SetLibraryPaths(new Dictionary<string, string> { { "T4R Framing", "old" }, { "Other", "x" } });

            // Setting Framing drops the entry under the older name T4R Framing and adds the new
            // path under T4B Framing, leaving unrelated entries such as Other as they were.
            ApplicationData.SetLibraryPaths(controlled, "Framing", "new");

            IDictionary<string, string> paths = controlled.ControlledApplication.GetLibraryPaths();
            Assert.Equal("new", paths["T4B Framing"]);
            Assert.False(paths.ContainsKey("T4R Framing"));
            Assert.Equal("x", paths["Other"]);
        }

        [Fact]
        public void HelpAddressIsReadByTheComponentsAppGuid()
        {
            var component = new Component();
            component.Parameters.Add(new Parameter { Key = "AppGuid", Value = "abc" });
            ConfigAppDomain.SetValue("abcHelpUrl", "https://help.example/abc");

            // The key is the component's AppGuid value followed by HelpUrl, here abcHelpUrl; a
            // component with no AppGuid yields an empty string.
            Assert.Equal("https://help.example/abc", ConfigAppDomain.GetHelpAdress(component));
            Assert.Equal(string.Empty, ConfigAppDomain.GetHelpAdress(new Component()));
        }
    }
}
