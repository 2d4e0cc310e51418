/*
 * Tests the Frame Settings command and the building of missing framing types against a fresh model
 * whose stud configuration is saved in the constructor. Each settings test first frames a host
 * with FrameCommand through FramingTests.Run, then runs FrameSettingsCommand on it. Dialog answers
 * are queued in TaskDialog.QueuedAnswers before the run that shows the dialog. The tool and host
 * kinds live in static GLOBAL_STATE, so Dispose puts them back for the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.Revit.Extentions.InsertElements;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using MideLia.Utilities.AppDomainUtils;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>
    /// Job 8: Frame Settings on a framed host, and the missing-types report's Build Types.
    /// </summary>
    public class FrameSettingsTests : OwnSettingsFolderTests
    {
        private readonly Model _model = new Model();

        public FrameSettingsTests()
        {
            FramingTests.SaveStudConfiguration(_model.Doc);
            // Clearing the queue keeps an answer left over from an earlier test from being taken
            // by this test's dialog.
            TaskDialog.QueuedAnswers.Clear();
        }

        public override void Dispose()
        {
            TaskDialog.QueuedAnswers.Clear();
            // A steel wall run leaves Steel as the tool type, so both static values go back to
            // wall frame and wood before the base class cleans up.
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
            GLOBAL_STATE.TOOL_TYPE = WallPlusType.Wood;
            base.Dispose();
        }

        [Fact]
        public void FrameSettingsOffersTheFramesItemsAndCancelEndsCancelledAndAPickedStudHoldsNoFrame()
        {
            Assert.Equal(Result.Succeeded, FramingTests.Run(_model, new FrameCommand(), "W1"));
            // Cancel answers the item-choice dialog, which makes the command end as Cancelled.
            TaskDialog.QueuedAnswers.Enqueue(TaskDialogResult.Cancel);
            var shown = new StringWriter();
            TextWriter console = Console.Out;
            // The dialog writes its command links to Console.Out, so the output is captured to
            // check the offered items; the finally block restores the previous writer even if the
            // run throws.
            Console.SetOut(shown);
            try
            {
                // The window is built in a method of its own, so the command runs up to it without WPF.
                Assert.Equal(Result.Cancelled, FramingTests.Run(_model, new FrameSettingsCommand(), "W1"));
            }
            finally
            {
                Console.SetOut(console);
            }

            // The two links name the two frame ends of the framed W1; each label is matched as a
            // substring of the captured text.
            Assert.Contains("[CommandLink1] Frame end 1 (F)", shown.ToString());
            Assert.Contains("[CommandLink2] Frame end 2 (LI)", shown.ToString());

            // A stud is no host: the click ends with a message.
            _model.Named["Stud"] = FramingTests.Member(_model.Doc, "422.5,45");
            // The overload with an out parameter exposes the message the command sets when it
            // fails.
            Assert.Equal(Result.Failed, FramingTests.Run(_model, new FrameSettingsCommand(), out string message, "Stud"));
            Assert.Equal("The picked element holds no frame.", message);
        }

        [Fact]
        public void FrameSettingsOnASteelWallOpensTheItemWithTheSteelTool()
        {
            Assert.Equal(Result.Succeeded, FramingTests.Run(_model, new FrameCommand(), "S1"));
            // CommandLink1 picks the first offered item, so the command goes on to open that
            // item's window.
            TaskDialog.QueuedAnswers.Enqueue(TaskDialogResult.CommandLink1);

            // The window itself can't open here (no WPF); the tool state is set before it is built.
            Assert.ThrowsAny<Exception>(() => FramingTests.Run(_model, new FrameSettingsCommand(), "S1"));
            // The run threw, yet the tool type had already been switched to Steel from the S1
            // frame.
            Assert.Equal(WallPlusType.Steel, GLOBAL_STATE.TOOL_TYPE);
        }

        [Fact]
        public void TypesBuiltInTheCommandsTransactionStayWhenTheCommandIsCancelled()
        {
            using (var transaction = new Transaction(_model.Doc, "Framing Configurations"))
            {
                // BuildMissingTypesService reads the open transaction from GlobalTransaction; the
                // static is cleared before RollBack so it does not keep a finished transaction.
                GlobalTransaction.Transaction = transaction;
                transaction.Start();
                // Width and depth are in feet: 45 mm and 195 mm divided by 304.8.
                var missing = new CommonTypeInfoBase { TypeFamilyName = "Stud", TypeName = "45 x 195", Width = 45 / 304.8, Depth = 195 / 304.8 };
                int built = new BuildMissingTypesService(_model.Doc).Build(new List<AssemblyErrorLogItemFraming> { new AssemblyErrorLogItemFraming { TypeInfo = missing } });
                GlobalTransaction.Transaction = null;
                // After this rollback the check below still expects the Stud type 45 x 195 to be
                // found in the document.
                transaction.RollBack();
                // Build returns the number of types it made, one for the single log item.
                Assert.Equal(1, built);
            }

            Assert.Contains(new FilteredElementCollector(_model.Doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>(),
                x => x.FamilyName == "Stud" && x.Name == "45 x 195");
        }
    }
}
