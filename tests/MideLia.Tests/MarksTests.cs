/*
 * Tests frame member marks: the MarkConfig definitions kept per configuration type and how a saved
 * file is upgraded on reading, FM module marks of frame ends, and the numbering of the members
 * around W1's window. The numbering tests set GLOBAL_SETTINGS.DocumentStatic, register an
 * uncommitted transaction in GlobalTransaction, frame W1 with a WallFramingManager and then read
 * the window's members. GlobalTransaction is cleared again before the transaction is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Number;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.Revit.Extentions.InsertElements;
using MideLia.Utilities.AppDomainUtils;
using Xunit;

namespace MideLia.Tests
{
    /// <summary>Job 6: the mark definitions of frame members, FM module marks and the numbering of opening members.</summary>
    public class MarksTests : OwnSettingsFolderTests
    {
        /// <summary>
        /// The member mark string that a configuration holds for one stud type.
        /// </summary>
        private static string Mark(MarkConfig config, StudType type) => config.GetMarkParameters(type).FramingMemberMark;

        [Fact]
        public void DefaultMarkDefinitionsAreWrittenAndReadBackPerConfigurationType()
        {
            // Fresh defaults include KS for king studs and SH for second sheeting.
            MarkConfig config = MarkConfig.GetConfig(ConfigurationType.Wood);
            Assert.Equal("KS", Mark(config, StudType.KingStud));
            Assert.Equal("SH", Mark(config, StudType.Sheeting2));
            // The Framing field holds the string GLOBAL_STATE gives for the current tool and host.
            Assert.Equal(GLOBAL_STATE.GetToolFrameHostString(), config.GetMarkParameters(StudType.HeaderStud).Framing);

            config.GetMarkParameters(StudType.KingStud).FramingMemberMark = "K";
            // Persist writes the wood file only: read back, wood has K while steel keeps its
            // default KS.
            config.Persist();

            Assert.Equal("K", Mark(MarkConfig.GetConfig(ConfigurationType.Wood), StudType.KingStud));
            Assert.Equal("KS", Mark(MarkConfig.GetConfig(ConfigurationType.Steel), StudType.KingStud));
        }

        [Fact]
        public void ASavedFileGainsTheMissingPadFromItsPlateAndWoodCopiesTheTopTrimmerMarkDown()
        {
            foreach (ConfigurationType type in new[] { ConfigurationType.Wood, ConfigurationType.Steel })
            {
                MarkConfig config = MarkConfig.GetConfig(type);
                config.GetMarkParameters(StudType.BottomStud).FramingMemberMark = "BX";
                config.GetMarkParameters(StudType.TopTrimmerStud).FramingMemberMark = "T2";
                // Removing the BottomPad entry before saving leaves a file with no pad.
                config.StudsMarkParameters.RemoveAll(x => x.StudsType == StudType.BottomPad);
                config.Persist();
            }

            MarkConfig wood = MarkConfig.GetConfig(ConfigurationType.Wood);
            // On reading, the pad entry is added back with the bottom plate's mark BX, and placed
            // just before BottomStud.
            int pad = wood.StudsMarkParameters.FindIndex(x => x.StudsType == StudType.BottomPad);
            Assert.Equal("BX", wood.StudsMarkParameters[pad].FramingMemberMark);
            Assert.Equal(StudType.BottomStud, wood.StudsMarkParameters[pad + 1].StudsType);
            // Wood copies the top trimmer mark T2 down to the bottom trimmer, while steel keeps
            // its default BT.
            Assert.Equal("T2", Mark(wood, StudType.BottomTrimmerStud));
            Assert.Equal("BT", Mark(MarkConfig.GetConfig(ConfigurationType.Steel), StudType.BottomTrimmerStud));
        }

        [Fact]
        public void FrameEndModuleMarksCarryTheJoinCodeTheSideLetterAndTheWallMark()
        {
            // Builds an end segment with only its join type and side set.
            string EndMark(WallJoinType join, FrameSide side) =>
                FmModuleWriter.GetFrameEndSegmentFmModuleMark(new EndFrameSegment { JoinType = join, Side = side }, "W1");

            // Join code, side letter and wall mark are joined by spaces; the centre side drops the
            // letter, giving "T W1".
            Assert.Equal("L L W1", EndMark(WallJoinType.L, FrameSide.Left));
            Assert.Equal("V R W1", EndMark(WallJoinType.V, FrameSide.Right));
            Assert.Equal("T W1", EndMark(WallJoinType.T, FrameSide.Center));
            // A null segment gives an empty mark.
            Assert.Equal("", FmModuleWriter.GetFrameEndSegmentFmModuleMark(null, "W1"));
        }

        [Fact]
        public void TheInnermostMembersOfTheFramedWindowAreNumbered101AndTheOthers0()
        {
            var model = new Model();
            FramingTests.SaveStudConfiguration(model.Doc);
            GLOBAL_SETTINGS.DocumentStatic = model.Doc;
            var host = new FramingHost((HostObject)model.Named["W1"]);
            using (var t = new Transaction(model.Doc, "Frame"))
            {
                // Framing code picks up this transaction through GlobalTransaction; it is never
                // committed.
                GlobalTransaction.Transaction = t;
                t.Start();
                var manager = new WallFramingManager(host, host.ParentHost.GetCoreLayer(true));
                manager.FrameWall();
                // The framed W1 has a window as its first opening.
                FrameOpening window = manager.Frame.FrameOpenings[0];

                // Numbering writes SIDING_NUMBER on the window's members.
                new MostInsideOpeningElementsNumbering(window, model.Doc).Number();

                FamilyInstance trimmer = window.GetMostInsideTrimmerOrKingStud(model.Doc, FrameSide.Left);
                Assert.NotNull(trimmer);
                // The innermost left trimmer or king stud gets 101, and at least one of the
                // window's beams gets 0.
                Assert.Equal(101, trimmer.GetParameterValue(GLOBAL_PARAMETERS.SIDING_NUMBER));
                Assert.Contains(window.GetAllBeams(model.Doc), x => Equals(x.GetParameterValue(GLOBAL_PARAMETERS.SIDING_NUMBER), 0));
                GlobalTransaction.Transaction = null;
            }
        }

        [Fact]
        public void FramingNumbersTheWindowsInnermostMembersByTheConfigurationChosenInNumberingSetup()
        {
            var model = new Model();
            FramingTests.SaveStudConfiguration(model.Doc);
            GLOBAL_SETTINGS.DocumentStatic = model.Doc;
            // The window (its manager can't load here: WPF) shows the chosen configuration, the
            // default (start to end, then the marks written), through its tree view model; the sort
            // by id switched on runs before the marks are written, and OK saves it.
            NumberingSetupRepository setups = NumberingSetupRepository.GetRepository(model.Doc);
            // The setup the window would open on: the default, or else the first saved one.
            NumberingSetupConfiguration chosen = setups.GetDefaultOrFirstConfiguration();
            // Its third tab holds the numbering steps as a configuration view model.
            var tab = (NumberingSetupConfigurationVm)new NumberingSetupTreeWindowVm(chosen, model.Doc).TreeNodes[0].TabsProvider[2].Data;
            tab.Steps.Single(x => x.Step == SortAndNumberingType.SortStrFramingById).IsEnabled = true;
            // Persisting the setup lets the framing below number by it.
            setups.Persist(chosen);

            var host = new FramingHost((HostObject)model.Named["W1"]);
            using (var t = new Transaction(model.Doc, "Frame"))
            {
                GlobalTransaction.Transaction = t;
                t.Start();
                var manager = new WallFramingManager(host, host.ParentHost.GetCoreLayer(true));
                manager.FrameWall();
                FrameOpening window = manager.Frame.FrameOpenings[0];
                // All frame beams in element-id order, the order the enabled sort should number
                // them in.
                List<FamilyInstance> byId = manager.Frame.GetAllFrameBeams(model.Doc).OrderBy(x => x.Id.IntegerValue).ToList();

                foreach (FrameSide side in new[] { FrameSide.Left, FrameSide.Right })
                {
                    FamilyInstance trimmer = window.GetMostInsideTrimmerOrKingStud(model.Doc, side);
                    // Each mark is the beam's position in id order plus one; the beam with the
                    // third-lowest id is marked "3".
                    Assert.Equal((byId.IndexOf(trimmer) + 1).ToString(), trimmer.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).AsString());
                }
                GlobalTransaction.Transaction = null;
            }
        }
    }
}
