using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    /// <summary>
    /// Collects the types framing configurations name that the open project lacks (one entry per
    /// configuration and type), and shows them in the missing-types report: one report window for
    /// framing configurations and one for opening configurations, each reused while it is open.
    /// </summary>
    public static class FramingMissingTypesErrorLoger
    {
        private const string ClosedTag = "closed";

        /// <summary>
        /// The report windows, kept apart so that the log loads where the windows' WPF types don't.
        /// </summary>
        private static class ReportWindows
        {
            public static FramingMissingTypesReportWindow Framing;
            public static FramingMissingTypesReportWindow OpeningConfigurations;
        }

        public static List<AssemblyErrorLogItemFraming> LogItems { get; set; } = new List<AssemblyErrorLogItemFraming>();

        /// <summary>
        /// Records that the configuration framingUid names typeInfo, which the project lacks; a type
        /// already recorded for that configuration is not added again.
        /// </summary>
        public static void Log(object typeInfo, string framingUid, string message)
        {
            if (LogItems == null)
            {
                LogItems = new List<AssemblyErrorLogItemFraming>();
            }
            if (LogItems.Any(x => x != null && x.FramingUid == framingUid && ReferenceEquals(x.TypeInfo, typeInfo)))
            {
                return;
            }
            LogItems.Add(new AssemblyErrorLogItemFraming
            {
                TypeInfo = typeInfo,
                FramingUid = framingUid,
                Message = message
            });
        }

        /// <summary>
        /// The report window of framing configurations: the open one, or a new one when none is
        /// open. The title names the configuration; owner, when given, owns a new window.
        /// </summary>
        public static FramingMissingTypesReportWindow GetForm(string configurationName, Window owner = null)
        {
            ReportWindows.Framing = GetOrCreate(ReportWindows.Framing, configurationName, owner);
            return ReportWindows.Framing;
        }

        /// <summary>
        /// The report window of opening configurations, as GetForm.
        /// </summary>
        public static FramingMissingTypesReportWindow GetFormOpeningConfigurations(string configurationName, Window owner = null)
        {
            ReportWindows.OpeningConfigurations = GetOrCreate(ReportWindows.OpeningConfigurations, configurationName, owner);
            return ReportWindows.OpeningConfigurations;
        }

        /// <summary>
        /// Shows the current entries (LogItems) of configurationName in form, beside owner.
        /// "Check Again" runs recheck, which checks the configuration and refreshes the report.
        /// </summary>
        public static void ShowReportFraming(Window owner, string configurationName, Action recheck,
            FramingMissingTypesReportWindow form)
        {
            if (form == null)
            {
                return;
            }
            form.Title = Ac.Mui.Localization.GetString("captionMissingTypes", "Missing Types") + " - " + configurationName;
            form.SetItems((LogItems ?? new List<AssemblyErrorLogItemFraming>()).Where(x => x != null));
            form.buttonRecheck.Tag = recheck;
            form.buttonRecheck.Click -= OnRecheck;
            form.buttonRecheck.Click += OnRecheck;
            if (!form.IsVisible)
            {
                if (owner != null && owner != form && owner.IsLoaded)
                {
                    form.Owner = owner;
                }
                form.Show();
            }
            form.Activate();
        }

        private static void OnRecheck(object sender, RoutedEventArgs e)
        {
            ((sender as FrameworkElement)?.Tag as Action)?.Invoke();
        }

        private static FramingMissingTypesReportWindow GetOrCreate(FramingMissingTypesReportWindow form,
            string configurationName, Window owner)
        {
            // A closed window can't be shown again; a new one replaces it.
            if (form == null || Equals(form.Tag, ClosedTag))
            {
                form = new FramingMissingTypesReportWindow();
                form.Closed += (s, e) => ((Window)s).Tag = ClosedTag;
            }
            if (!string.IsNullOrEmpty(configurationName))
            {
                form.Title = configurationName;
            }
            if (owner != null && owner != form && owner.IsLoaded && !form.IsVisible)
            {
                form.Owner = owner;
            }
            return form;
        }
    }
}
