using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Revit.Extentions.InsertElements;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// What the framing commands share: the document the framing classes read through
    /// GLOBAL_SETTINGS.DocumentStatic, with its detail types (GlobalDetailsStatic), and the
    /// command's transaction in GlobalTransaction (the framing commits it on the way and starts
    /// it again). A job that succeeds is committed, any other result is rolled back. The tool
    /// state (GLOBAL_STATE) is a wood wall's until the command sets it for a host it frames.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public abstract class FramingCommandBase : IExternalCommand
    {
        protected abstract string Caption { get; }

        protected abstract Result Run(UIDocument uiDoc, ref string message);

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            GLOBAL_SETTINGS.DocumentStatic = uiDoc.Document;
            GLOBAL_SETTINGS.GlobalDetailsStatic = DefaultSettingsUtilities.InitMaterialClassTypes(uiDoc.Document, true, false);
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
            GLOBAL_STATE.TOOL_TYPE = WallPlusType.Wood;
            using (var transaction = new Autodesk.Revit.DB.Transaction(uiDoc.Document, Caption))
            {
                GlobalTransaction.Transaction = transaction;
                transaction.Start();
                Result result;
                try
                {
                    result = Run(uiDoc, ref message);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    result = Result.Cancelled;
                }
                finally
                {
                    GlobalTransaction.Transaction = null;
                }
                if (result == Result.Succeeded)
                {
                    transaction.Commit();
                }
                else
                {
                    transaction.RollBack();
                }
                return result;
            }
        }

        /// <summary>
        /// The walls, floors and roofs the user picks, as framing hosts; elements that are not
        /// host objects are passed over.
        /// </summary>
        protected static List<FramingHost> PickFrameHosts(UIDocument uiDoc, string prompt)
        {
            return uiDoc.Selection.PickObjects(ObjectType.Element, prompt)
                .Select(reference => uiDoc.Document.GetElement(reference))
                .OfType<HostObject>()
                .Select(host => new FramingHost(host))
                .ToList();
        }

        /// <summary>
        /// Sets the tool state for framing the host with the configuration: the kind of host as
        /// the framing host sees it, and the steel tool for a steel frame configuration.
        /// </summary>
        protected static void SetToolState(FramingHost frameHost, DefaultFrameInfo configuration)
        {
            GLOBAL_STATE.FRAME_HOST_TYPE = frameHost.FrameHostType;
            SetToolState(configuration);
        }

        /// <summary>
        /// The tool (wood or steel) of the configuration's type.
        /// </summary>
        protected static void SetToolState(DefaultFrameInfo configuration)
        {
            GLOBAL_STATE.TOOL_TYPE = configuration.DefaultCommonFramingSettings.ConfigType == ConfigurationType.Steel
                ? WallPlusType.Steel
                : WallPlusType.Wood;
        }

        /// <summary>
        /// The frames stored on the hosts the user picks, each with its host; a host's frames are
        /// read when the loop reaches it, and the tool state is set for each frame.
        /// </summary>
        protected static IEnumerable<Tuple<FramingHost, TotalFrame>> PickFrames(UIDocument uiDoc, string prompt)
        {
            foreach (FramingHost frameHost in PickFrameHosts(uiDoc, prompt))
            {
                foreach (TotalFrame frame in TotalFrameUtils.GetTotalFramesFromElement(frameHost.DirectFrameHost))
                {
                    SetToolState(frameHost, frame.GetDefaultFrameInfo());
                    yield return Tuple.Create(frameHost, frame);
                }
            }
        }

        /// <summary>
        /// Saves the mark settings the configuration window edited; a save that fails is told to
        /// the user, and the command goes on with what it has done.
        /// </summary>
        protected static void PersistMarks(MainWindow window)
        {
            try
            {
                window.MarkConf?.Persist();
            }
            catch (Exception ex)
            {
                TaskDialog.Show("Mark Settings", "The mark settings could not be saved: " + ex.Message);
            }
        }
    }
}
