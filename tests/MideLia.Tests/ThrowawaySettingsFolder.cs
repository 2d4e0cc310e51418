using System;
using System.IO;
using System.Runtime.CompilerServices;
using MideLia.Utilities.AppDomainUtils;

namespace System.Runtime.CompilerServices
{
    /// <summary>Lets the compiler emit a module initializer on net48, which lacks the attribute.</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace MideLia.Tests
{
    /// <summary>
    /// The tests keep every settings file in a throwaway folder, never in the user's own: before any test runs, the
    /// per-user settings folder (ApplicationData, which Mono takes from XDG_CONFIG_HOME) is a new temporary one,
    /// deleted when the run ends.
    /// </summary>
    internal static class ThrowawaySettingsFolder
    {
        [ModuleInitializer]
        internal static void Use()
        {
            string folder = Path.Combine(Path.GetTempPath(), "MideLiaTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            EventHandler delete = (sender, e) =>
            {
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            };
            AppDomain.CurrentDomain.DomainUnload += delete;
            AppDomain.CurrentDomain.ProcessExit += delete;
        }
    }

    /// <summary>
    /// A test class whose tests each keep the add-in's settings under a product folder of their own (in the
    /// throwaway folder), so each starts as a fresh install; the folder is deleted after the test.
    /// </summary>
    public abstract class OwnSettingsFolderTests : IDisposable
    {
        protected readonly string Product = "MideLiaTest" + Guid.NewGuid().ToString("N");

        protected OwnSettingsFolderTests()
        {
            ConfigAppDomain.SetValue("ApplicationData_ProductC9", Product);
        }

        public virtual void Dispose()
        {
            string folder = ApplicationData.GetApplicationData();
            ConfigAppDomain.SetValue("ApplicationData_ProductC9", null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
