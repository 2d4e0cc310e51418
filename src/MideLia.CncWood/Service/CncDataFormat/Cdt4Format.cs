/*
 * Turns parsed framed hosts into text files of semicolon-terminated records for CNC timber
 * machining. FormatDataForPersistance must run first: it analyses each host into a LayeredHostM,
 * adds markings, sheathing nailing curves and siding nails as the configuration asks, and queues
 * the result in JobsForPersistance. PersistData then walks that queue, resolves a folder and file
 * name for each job through the cached provider, and writes header, frame members with SL trimming
 * lines, nailing, siding nails and optional position markings. Coordinates are re-expressed
 * against the host's bounding planes and written in millimetres. The job list and the lazily built
 * nailer provider are state shared by both calls.
 */
using Ac.GuiServices.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using MideLia.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines;
using MideLia.CncWood.Service.CncXmlService.XmlModels;
using MideLia.CncWood.Service.Frame;
using MideLia.CncWood.Service.Frame.LayeredFrame;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.CncWood.Utils;
using MideLia.ElementExtentions;
using MideLia.ElementExtentions.StorageClasses.CNC;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Geometry.Extensions;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.GeometryAnalyzer.Parsers.Interfaces;
using MideLia.Revit.Extentions.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Analysis.FrameSolidBage;
using MideLia.Revit.FramingExtensions4D.Classes.Analysis.OpeningsInLayerProfile;
using MideLia.Revit.FramingExtensions4D.Classes.Analysis.Profile.FrameProfileWithOffset;
using MideLia.Revit.FramingExtensions4D.Classes.CNC;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Geometry.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using MideLia.Revit.UnitUtilities;
using MideLia.SplitExtentions;
using MideLia.StructCore;
using MideLia.Utilities;
using MideLia.Utilities.ClassExtentions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MideLia.CncWood.ExporterConfiguration.Models;
using MideLia.CompoundStructureExtensions;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Instances keep the queued jobs and the nailer provider between calls. The two ICncFormat
    /// steps must therefore run on the same instance for PersistData to find anything to write.
    /// </summary>
    public class Cdt4Format : ICncFormat
    {
        #region private fields
        /// <summary>
        /// Document container behind every unit conversion in this class (both DocH.Doc and
        /// DocH.CurrentProjectDocument are passed to MyUnit), the project file name in the header,
        /// and the nailer provider.
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// Stays null until the first frame that has a sheathing or panel layer. From then on the
        /// same provider serves every later frame analysed by this instance.
        /// </summary>
        private INailerProvider _nailerProvider;

        /// <summary>
        /// Resolves a file name provider and a folder creator from a FrameAnalyzerConfig. Both
        /// phases call it per frame, so jobs whose configurations differ can land in different
        /// folders under different naming rules.
        /// </summary>
        private BuisnessLogic.CncDataFormat.Implementations.FileNameAndFolderCachedProvider
            _fileNameAndFolderCachedProvider;
        #endregion

        /// <summary>
        /// Assigning a new container changes the document used by all later conversions and header
        /// lines. A nailer provider that already exists is not rebuilt; it keeps whatever it was
        /// constructed with.
        /// </summary>
        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }

        /// <summary>
        /// Filled in input order by FormatDataForPersistance and written in the same order by
        /// PersistData. Item1 holds the name computed during analysis; PersistData reads only
        /// Item2.
        /// </summary>
        private List<Tuple<string, LayeredHostM>> JobsForPersistance { get; set; } =
            new List<Tuple<string, LayeredHostM>>();


        #region ctor
        /// <summary>
        /// Neither argument is checked. The provider is dereferenced for every frame in both
        /// phases. During analysis a failure there lands in the per-frame catch, so that frame
        /// queues no job.
        /// </summary>
        public Cdt4Format(
            DocumentContainer docH,
            BuisnessLogic.CncDataFormat.Implementations.FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider
        )
        {
            _docH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
        }


        #endregion

        #region public methods
        /// <summary>
        /// Analyses each parsed host and queues a file name with its analysed frame. Frames whose
        /// analysis fails, throws or yields no layers are skipped, and the loop continues with the
        /// next frame.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            // The outer catch only sees failures outside the per-frame try. Whatever happens, the
            // method still returns based on the queue's current contents.
            try
            {
                // A null or empty list adds no jobs. The return value then reflects only jobs left
                // over from earlier calls.
                if (!CollectionUtils.IsNullOrEmptyIList(parsedFrames))
                {
                    foreach (var frame in parsedFrames)
                    {
                        // Any exception from analysis, marking, nailing or naming drops only the
                        // current frame. The loop moves on to the next host with nothing recorded
                        // for the failed one.
                        try
                        {
                            // The rotation flag must be set before AnalyzeFrameStructure, which runs
                            // next and reads the frame.
                            var analyzedFrame = new LayeredHostM(DocH, frame);
                            analyzedFrame.Rotated90Clockwise = frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportRotated90Clocwise;
                            // A false result from AnalyzeFrameStructure drops the frame silently,
                            // in the same way as an exception.
                            if (analyzedFrame.AnalyzeFrameStructure())
                            {
                                // An analysed frame with null or empty Layers is also skipped, so
                                // every queued job has at least one layer.
                                if (!CollectionUtils.IsNullOrEmptyIList(analyzedFrame.Layers))
                                {
                                    if (frame.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions ||
                                        frame.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                                    {
                                        // Stud position markings are computed only when studs or
                                        // plates print member positions. PersistData checks the same
                                        // two flags before writing the STP blocks.
                                        analyzedFrame.CalculateStudPositionMarkingsForTopAndBottomStuds(frame.Frame.FrameAnalyzerConfig.MarkingConfig);
                                    }
                                    // Opening frames for the main frame are extracted for every
                                    // kept frame, with no configuration check. This step runs
                                    // after the optional stud markings and before any nailing
                                    // calculation.
                                    analyzedFrame.ExtractOpeningsFramesForMainFrame();

                                    //Calculate nails for sheathing
                                    if (analyzedFrame.Layers.Any(x =>
                                        x.ParsedHostLayer != null &&
                                        (x.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.Sheathing ||
                                         x.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.Panel)))
                                    {
                                        // The nailer provider is created lazily on first use and then
                                        // reused for every later frame in this instance.
                                        if (_nailerProvider == null)
                                        {
                                            _nailerProvider = new NailerProvider(_docH);
                                        }
                                        // Reached when at least one layer's first sublayer is
                                        // designated Sheathing or Panel. Layers whose
                                        // ParsedHostLayer is null are ignored by that test and
                                        // cannot trigger it.
                                        analyzedFrame.CalculateNailingCurvesForSheathings(_nailerProvider);
                                    }
                                    // The siding nail calculation is gated the same way, but on
                                    // VerticalSiding or HorizontalSiding. It takes the element
                                    // filtering and the siding layout setting from the frame's own
                                    // analyzer configuration.
                                    if (analyzedFrame.Layers.Any(x =>
                                        x.ParsedHostLayer != null &&
                                        (x.ParsedHostLayer.Layers[0].LayerDesignation ==
                                         LayerDesignationType.VerticalSiding ||
                                         x.ParsedHostLayer.Layers[0].LayerDesignation ==
                                         LayerDesignationType.HorizontalSiding)))
                                    {
                                        analyzedFrame.CalculateNailsForSidings(
                                            frame.Frame.FrameAnalyzerConfig.NailingElementsFiltering,
                                            frame.Frame.FrameAnalyzerConfig.SidingNailingLayoutSettings.LayoutSetting);
                                    }

                                    // This name is only recorded in the job; PersistData builds the
                                    // file name again from the same provider when it writes the file.
                                    string filename = _fileNameAndFolderCachedProvider
                                        .Provide(frame.Frame.FrameAnalyzerConfig)
                                        .FileNameProvider
                                        .GenerateFileName(new List<IParsedHost> { frame });
                                    // Adding the job is the last step inside the try. A frame that
                                    // fails at any earlier point never leaves a half-prepared
                                    // entry in the queue.
                                    JobsForPersistance.Add(Tuple.Create(filename, analyzedFrame));
                                }
                            }
                        }
                        catch
                        {
                            //ignore ex
                        }
                    }
                }
            }
            catch
            {
                //ignore ex
            }

            // JobsForPersistance is never cleared, so a second call adds to the jobs from earlier
            // calls and returns true whenever any earlier job exists.
            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Writes one file per queued job. It returns true when at least one target file was
        /// written completely and exists after writing. A failed write removes the partial file
        /// where possible and does not count.
        /// </summary>
        public bool PersistData()
        {
            // Stays false until a job's file is confirmed on disk. Once set, a later failing job
            // does not reset it.
            bool result = false;
            // Jobs are independent: a write failure in one job moves on to the next. Folder
            // creation and name resolution sit outside the try below, so an exception from them
            // leaves PersistData and stops the remaining jobs.
            foreach (Tuple<string, LayeredHostM> jobItem in JobsForPersistance)
            {
                // The folder comes from the job's own configuration. FolderCreator.Create is
                // called once for each job, including jobs that share a configuration.
                string folderPath = _fileNameAndFolderCachedProvider
                    .Provide(jobItem.Item2.FramedHost.Frame.FrameAnalyzerConfig)
                    .FolderCreator
                    .Create();
                // A job is skipped silently when its folder cannot be created or does not exist.
                if (!string.IsNullOrWhiteSpace(folderPath))
                {
                    if (Directory.Exists(folderPath))
                    {
                        // The logger is initialised again before each file. The only line logged
                        // for a job is the full path, and only when the file exists afterwards.
                        Logger.Init(false, false, false);
                        // The name is rebuilt from the analysed frame's FramedHost, wrapped in a
                        // one-element list. Two jobs that produce the same name share a path, and
                        // the later job overwrites the earlier file.
                        string fileName = _fileNameAndFolderCachedProvider
                            .Provide(jobItem.Item2.FramedHost.Frame.FrameAnalyzerConfig)
                            .FileNameProvider
                            .GenerateFileName(new List<IParsedHost>
                            {
                                jobItem.Item2.FramedHost
                            });
                        // Path.Combine joins the folder and the generated name. A generated name
                        // that is itself an absolute path would replace the folder part.
                        string fullName = Path.Combine(folderPath, fileName);
                        try
                        {
                            // The file is overwritten, not appended. Block order is header, frame,
                            // nailing, siding nails, optional markings, then EOF. An exception
                            // removes the truncated file, and the job is not counted as written
                            // below.
                            using (var wr = new StreamWriter(fullName, false))
                            {
                                // Every writer below receives the same analysed frame and writer.
                                // Any exception from one of them aborts the rest of the file and
                                // reaches the catch.
                                WriteHeaderData(jobItem.Item2, wr);
                                WriteFrameData(jobItem.Item2, wr);
                                WriteNailingInfo(jobItem.Item2, wr);
                                WriteSidingNailsInfo(jobItem.Item2, wr);

                                if (jobItem.Item2.FramedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions ||
                                    jobItem.Item2.FramedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                                {
                                    WriteElementPositionMarkings(jobItem.Item2, wr);
                                }

                                // EOF is written only after every block has succeeded. A file that
                                // ends in this line was therefore written to the end.
                                wr.WriteLine("EOF;");
                            }
                        }
                        catch (Exception)
                        {
                            try
                            {
                                // File.Delete does not throw when the file is missing, for example
                                // when the StreamWriter could not open it. Other delete errors are
                                // swallowed, which can leave a truncated file in place.
                                File.Delete(fullName);
                            }
                            catch
                            {
                                //ignore ex
                            }
                            // Skipping ahead bypasses the existence check. A failed job neither
                            // sets the result nor logs its path, even when deletion left the file
                            // behind.
                            continue;
                        }

                        // Only files found on disk are logged, and these are the ones reported as
                        // written.
                        if (InputOutputUtilities.FileExists(fullName))
                        {
                            // The result is set as soon as any job's file is found. Other jobs may
                            // still have been skipped or may have failed.
                            result = true;
                            Logger.WriteLine(fullName);
                        }
                    }
                }
            }

            // Also false when the queue is empty or every folder is missing, with nothing written.
            return result;
        }

        #endregion

        #region private methods
        /// <summary>
        /// Walls map to INTERIOR or EXTERIOR from the wall type function; every wall function other
        /// than Interior counts as EXTERIOR. Floor, Ceiling, RoofBase and Truss hosts get fixed
        /// names, and any other element falls back to MANUAL.
        /// </summary>
        internal static string DefineElementDesignation(Element frameHost)
        {
            // MANUAL is the fallback for any element that is not a wall, floor, ceiling, roof or
            // truss.
            string elementDesignation = "MANUAL";
            if (frameHost is Wall wall)
            {
                // Example: a wall whose type function is Foundation, Retaining, Soffit or
                // CoreShaft gets EXTERIOR, the same as an Exterior wall.
                if (wall.WallType.Function == WallFunction.Interior)
                {
                    elementDesignation = "INTERIOR";
                }
                else
                {
                    elementDesignation = "EXTERIOR";
                }
            }

            // The wall value is not returned at once, but a Wall matches none of the type checks
            // below, so it still reaches the final return. For other hosts, the first matching
            // check returns.
            if (frameHost is Floor)
            {
                return "FLOOR";
            }

            if (frameHost is Ceiling)
            {
                return "CEILING";
            }

            if (frameHost is RoofBase)
            {
                return "ROOF";
            }

            if (frameHost is Truss)
            {
                return "TRUSS";
            }

            return elementDesignation;
        }

        /// <summary>
        /// Writes the header block, one TAG:value; line after another. Each value comes from the
        /// frame's ExportConfig, the host element or the document.
        /// </summary>
        private void WriteHeaderData(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            
            wr.WriteLine("VERSION:4.0;");
            wr.WriteLine("TXT:---------------------------------------------------------------;");
            wr.WriteLine("TXT:File Created by: \"Northwind Timber\" CNC Exporter;");
            // The component display name and version are written as they are, separated by a
            // single space.
            wr.WriteLine($"TXT:Software: {CurrentComponent.Component.DisplayName} {CurrentComponent.Component.DisplayVersion};");
            // ToShortDateString and ToShortTimeString follow the current culture, so the same
            // export written on machines with different regional settings produces different text
            // on this line.
            wr.WriteLine($"TXT:Export date : {DateTime.Now.ToShortDateString()}, {DateTime.Now.ToShortTimeString()};");
            wr.WriteLine("TXT:---------------------------------------------------------------;");
            // The project name appears twice in the header, here as text and again in the PNO
            // line.
            wr.WriteLine($"TXT:Project Name: {analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ProjectNameValue};");
            wr.WriteLine($"TXT:Object Number: {analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ObjectNumberValue};");
            // The Revit project is identified by its file name without extension, taken from the
            // document container.
            wr.WriteLine($"TXT:Revit Project: {DocH.CurrentProjectFileNameWithoutExtension};");
            // The last character of the category name is dropped for the panel type. This throws
            // on an empty category name, and the exception leaves the file unfinished.
            wr.WriteLine($"TXT:Panel Type: {analyzedFrame.FramedHost.Frame.HostElement.Category.Name.Substring(0, analyzedFrame.FramedHost.Frame.HostElement.Category.Name.Length - 1)};");
            // The panel name is the sort mark returned by GetFM_SortMark for the host element.
            // WriteFrameData writes the same value again at the start of the frame block.
            StringBuilder st = new StringBuilder();
            st.Append(CNCElementCollection.GetFM_SortMark(analyzedFrame.FramedHost.Frame.HostElement, true));
            wr.WriteLine($"TXT:Panel Name: {st};");
            wr.WriteLine($"PNO:{analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ProjectNameValue};");
            // FL is the integer pulled from the base level name; it stays 0 when the level has no
            // name, when the name holds no integer, or when the lookup throws.
            wr.WriteLine($"FL:{ExtractBaseConstrainsLevelNumber(analyzedFrame.FramedHost.Frame.HostElement)};");
            // PL, EL, HV and WIN all carry the same value, written as "0" when the header boolean
            // type is ZeroNumber and as "false" otherwise.
            string projectInfoBoolValue = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ProjectInfo
                .HeaderBooleanValue == FrameElementHeaderValueType.ZeroNumber
                ? "0"
                : "false";
            wr.WriteLine($"PL:{projectInfoBoolValue};");
            wr.WriteLine($"EL:{projectInfoBoolValue};");
            wr.WriteLine($"HV:{projectInfoBoolValue};");
            wr.WriteLine($"WIN:{projectInfoBoolValue};");
            // ELD takes the designation from DefineElementDesignation. For example, a floor host
            // gives FLOOR and an interior wall gives INTERIOR.
            wr.WriteLine($"ELD:{DefineElementDesignation(analyzedFrame.FramedHost.Frame.HostElement)};");
            StringBuilder tmrk = new StringBuilder();
            // DNO holds the part number or id returned by GetCNCPartNumberOrId for the host
            // element.
            tmrk.Append(CNCElementCollection.GetCNCPartNumberOrId(analyzedFrame.FramedHost.Frame.HostElement));
            wr.WriteLine($"DNO:{tmrk.ToString()};");
            // ELF is OUTSIDE for any wall, whatever its function, and UP for every other host
            // type.
            if (analyzedFrame.FramedHost.Frame.HostElement is Wall)
            {
                wr.WriteLine($"ELF:{"OUTSIDE"};");
            }
            else
            {
                wr.WriteLine($"ELF:{"UP"};");
            }


            // ELM repeats length, height and thickness after a fixed 1, so the same three
            // millimetre values appear twice on the line.
            wr.WriteLine("ELM: {0}: {1}: {2}: {3}: {4}: {5}: {6};",
                MyUnit.ConvertFromApiWithRoundingSpecified(analyzedFrame.FramedHost.BoundingL, DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                MyUnit.ConvertFromApiWithRoundingSpecified(analyzedFrame.FramedHost.BoundingH, DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                MyUnit.ConvertFromApiWithRoundingSpecified(analyzedFrame.FramedHost.BoundingThickness,
                    DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                1,
                MyUnit.ConvertFromApiWithRoundingSpecified(analyzedFrame.FramedHost.BoundingL,
                    DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                MyUnit.ConvertFromApiWithRoundingSpecified(analyzedFrame.FramedHost.BoundingH,
                    DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                MyUnit.ConvertFromApiWithRoundingSpecified(analyzedFrame.FramedHost.BoundingThickness,
                    DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length, DocH.CurrentProjectDocument)
            );
        }

        /// <summary>
        /// Reads the name of the host's level and returns the integer pulled from it. Every failure
        /// path falls back to 0.
        /// </summary>
        private int ExtractBaseConstrainsLevelNumber(Element frameHostElement)
        {
            int result = 0;
            try
            {
                string levelName = LevelUtils.GetLevelName(frameHostElement, false);
                if (!string.IsNullOrWhiteSpace(levelName))
                {
                    // The extension writes into result through ref. Whatever value it leaves there
                    // is the one returned and written as FL.
                    levelName.ExtractIntegerFromString(ref result);
                }
            }
            catch
            {
                //ignore ex
            }

            return result;
        }

        /// <summary>
        /// Writes each non-virtual layer wrapped in TXT open and close tags, then its members, its
        /// trimming lines and its sub-frames.
        /// </summary>
        private void WriteFrameData(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            // This is the first line after the header. Every layer block follows it, so the frame
            // section always starts with the panel name even when no layer writes anything.
            wr.WriteLine($"TXT: Wall panel name: {CNCElementCollection.GetFM_SortMark(analyzedFrame.FramedHost.Frame.HostElement, true)};");
            // Layers are written in the order of analyzedFrame.Layers. Virtual layers produce no
            // lines at all, not even tags.
            foreach (var layer in analyzedFrame.Layers)
            {
                if (!layer.IsVirtualLayer)
                {
                    // An empty type name, for example for nailer layers, suppresses only the open
                    // and close tags. The layer's comment, members and trimming lines are still
                    // written.
                    string layerTypeName = LayerTypeName(layer);
                    if (!string.IsNullOrWhiteSpace(layerTypeName))
                    {
                        wr.WriteLine($"TXT:<{layerTypeName}>;");
                    }
                    // The layer comment line, when present, comes right after the open tag and
                    // before any member lines.
                    var comment = layer.GetLayerComment();
                    if (!string.IsNullOrWhiteSpace(comment))
                    {
                        wr.WriteLine($"TXT:{comment};");
                    }

                    // For nailer, siding and secondary frame layers with no members, or with no
                    // member geometry, the closing TXT tag is written and the layer is skipped;
                    // later layers are still written.
                    if (layer.ParsedHostLayer.Layers[0].LayerDesignation ==
                        LayerDesignationType.HorizontalNailer
                        || layer.ParsedHostLayer.Layers[0].LayerDesignation ==
                        LayerDesignationType.HorizontalSiding
                        || layer.ParsedHostLayer.Layers[0].LayerDesignation ==
                        LayerDesignationType.VerticalNailer
                        || layer.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.VerticalSiding
                        || layer.ParsedHostLayer.Layers[0].LayerDesignation == LayerDesignationType.SecondaryFrame)
                    {
                        if (CollectionUtils.IsNullOrEmptyIList(layer.Members) ||
                            layer.Members.All(x => x.MemberGeometryParser == null))
                        {
                            if (!string.IsNullOrWhiteSpace(layerTypeName))
                            {
                                wr.WriteLine($"TXT:</{layerTypeName}>;");
                            }
                            continue;
                        }
                    }


                    // Members are written for every layer that reaches this point, including main
                    // frame, insulation and membrane layers. A null or empty member list simply
                    // writes nothing here.
                    if (!CollectionUtils.IsNullOrEmptyIList(layer.Members))
                    {
                        WriteMembers(wr, layer.Members, analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig);
                    }

                    // Trimming contours are chosen by DefineLayerType(false), while the checks
                    // above use the first sublayer's designation, so the two can differ.
                    switch (layer.DefineLayerType(false))
                    {
                        case LayerDesignationType.Sheathing:
                        case LayerDesignationType.Panel:
                            {
                                // The as-cast yields null when the parsed layer is not a
                                // ParsedLayerPaneling. TrimSheatingLayer then throws inside its
                                // own try and writes no SL lines for this layer.
                                TrimSheatingLayer(wr, analyzedFrame, layer.ParsedHostLayer as ParsedLayerPaneling);
                                break;
                            }
                        case LayerDesignationType.VerticalSiding:
                        case LayerDesignationType.HorizontalSiding:
                            {
                                // The siding cast behaves the same way. With a
                                // non-ParsedLayerFrame layer, both opening and frame trimming end
                                // in their catches without output.
                                TrimSidingsLayer(wr, analyzedFrame, layer.ParsedHostLayer as ParsedLayerFrame);
                                break;
                            }
                        default:
                            break;
                    }

                    // Sub-frames follow the layer's trimming lines and stay inside the layer's TXT
                    // tags.
                    if (!CollectionUtils.IsNullOrEmptyIList(layer.SubFrames))
                    {
                        foreach (var sub in layer.SubFrames)
                        {
                            // Each SUB line holds length, height, thickness and the corner
                            // position in millimetres, then the sub-frame UID. Its members follow,
                            // and SUE closes the block.
                            wr.WriteLine("SUB:{0}:{1}:{2}:{3}:{4}:{5}:{6};",
                                MyUnit.ConvertFromApiWithRoundingSpecified(sub.BoundingL, DisplayUnitType.DUT_MILLIMETERS,
                                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                                MyUnit.ConvertFromApiWithRoundingSpecified(sub.BoundingH, DisplayUnitType.DUT_MILLIMETERS,
                                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                                MyUnit.ConvertFromApiWithRoundingSpecified(sub.BoundingThickness,
                                    DisplayUnitType.DUT_MILLIMETERS,
                                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                                MyUnit.ConvertFromApiWithRoundingSpecified(sub.BLPbyFrameBP.X,
                                    DisplayUnitType.DUT_MILLIMETERS,
                                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                                MyUnit.ConvertFromApiWithRoundingSpecified(sub.BLPbyFrameBP.Y,
                                    DisplayUnitType.DUT_MILLIMETERS,
                                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                                MyUnit.ConvertFromApiWithRoundingSpecified(sub.BLPbyFrameBP.Z,
                                    DisplayUnitType.DUT_MILLIMETERS,
                                    UnitType.UT_Length, DocH.CurrentProjectDocument), sub.SubFrame.UID);

                            // Sub-frame members pass through the same naming and formatting, so
                            // their Name values and dimensions are also rewritten on the model.
                            WriteMembers(wr, sub.Members, analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig);
                            wr.WriteLine("SUE;");
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(layerTypeName))
                    {
                        wr.WriteLine($"TXT:</{layerTypeName}>;");
                    }
                }
            }
        }

        /// <summary>
        /// Iterates over a copy of the list. Each member that is not excluded is renamed by the ID
        /// naming rules before it is formatted, so Name is changed on the model itself.
        /// </summary>
        private void WriteMembers(StreamWriter wr, List<MemberM> members,
            FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            foreach (var memberM in members.Select(x => x).ToList())
            {
                if (!memberM.Excluded)
                {
                    // The name is composed from the export configuration and the element id naming
                    // settings for each member.
                    string nameByIdRules = HelperUtils.ComposeName(frameAnalyzerConfig.ExportConfig,
                        frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings, memberM);
                    // The name is stored on the model. WriteElementPositionMarkings runs later and
                    // prints MarkedMember.Name, so markings show these composed names for members
                    // that were written here.
                    memberM.Name = nameByIdRules;
                    // MemberToString can also swap the member's dimensions or overwrite them.
                    // Formatting a member therefore changes the model, not only the output.
                    string tmp = MemberToString(memberM);
                    if (!string.IsNullOrWhiteSpace(tmp))
                    {
                        wr.WriteLine(tmp);
                        // Sheathing and siding member lines are each followed by a BE line.
                        // Members that format to an empty string get neither line.
                        if (memberM.MemberType == ComponentType.Sheathing ||
                            memberM.MemberType == ComponentType.VerticalSiding ||
                            memberM.MemberType == ComponentType.HorizontalSiding)
                        {
                            wr.WriteLine("BE;");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes sheathing nailing lines per layer. Exterior-from-core layers are tagged NLO and
        /// the rest NLI.
        /// </summary>
        private void WriteNailingInfo(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            // Only layers that hold nailing curves, as filled during analysis for sheathing and
            // panel layers, produce an NLO or NLI block.
            foreach (var layer in analyzedFrame.Layers)
            {
                if (!layer.IsVirtualLayer && !CollectionUtils.IsNullOrEmptyIList(layer.NailCurves))
                {
                    string layerDesignation = layer.CompoundLayerInfo.IsExteriorFromCore ? "NLO" : "NLI";
                    wr.WriteLine($"TXT:<{layerDesignation}>;");
                    foreach (Curve curve in layer.NailCurves)
                    {
                        // Both curve ends are re-expressed against the layer's ParentBP planes.
                        // TrimByCurves instead uses the host's BP, so NL and SL coordinates are
                        // local to possibly different plane sets.
                        XYZ startPoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc,
                            CurveUtils.GetEndPoint(curve, 0), layer.ParentBP.Left, layer.ParentBP.Bottom,
                            layer.ParentBP.Back, false);
                        XYZ endPoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc,
                            CurveUtils.GetEndPoint(curve, 1), layer.ParentBP.Left, layer.ParentBP.Bottom,
                            layer.ParentBP.Back, false);

                        // The start depth defaults to 14 unless the layer's nailing configuration
                        // supplies a start depth. A value that cannot convert to an integer keeps
                        // the default.
                        double startDepth = 14;
                        // The nail length defaults to the curve length in millimetres and is
                        // replaced by the hard nail length for this sheathing layer number when
                        // that setting exists.
                        double nailLength =
                            MyUnit.ConvertFromApiWithRoundingSpecified(curve.ApproximateLength,
                                DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc);
                        // List.Find returns null when no item has this offset type, and the length
                        // then stays at the curve length.
                        var hardNailLengthConfig =
                            layer.CurrentLayerConfig.NailingConfiguration.ConfigItems.Find(x =>
                                x.NailingOffsetType == NailingLineOffsetType.HardNailLengthForExtraSheathing);
                        if (hardNailLengthConfig != null)
                        {
                            // The configured hard length goes through the same unit conversion as
                            // geometry, so it is read as an internal length value. A stored 0.25
                            // in internal feet comes out as about 76 mm.
                            nailLength = MyUnit.ConvertFromApiWithRoundingSpecified(
                                hardNailLengthConfig.GetValueForLayer(layer.CurrentLayerConfig.SheathingLayerNumber),
                                DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc);
                        }

                        var startDepthConfig =
                            layer.CurrentLayerConfig.NailingConfiguration.ConfigItems.Find(x =>
                                x.NailingOffsetType == NailingLineOffsetType.NailStartDepthForExtraSheathing);
                        if (startDepthConfig != null)
                        {
                            try
                            {
                                // Unlike the nail length, the start depth gets no unit conversion.
                                // The configured number is written directly as an integer.
                                startDepth = Convert.ToInt32(startDepthConfig.GetValueForLayer(layer
                                    .CurrentLayerConfig.SheathingLayerNumber));
                            }
                            catch
                            {
                                //ignore ex
                            }
                        }

                        // NL field order: start X, Y, Z, end X, Y, Z, nail length, start depth.
                        // The coordinates are converted with the project document and the lengths
                        // with DocH.Doc.
                        wr.WriteLine("NL:{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7};",
                            MyUnit.ConvertFromApiWithRoundingSpecified(startPoint.X, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(startPoint.Y, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(startPoint.Z, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(endPoint.X, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(endPoint.Y, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(endPoint.Z, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            nailLength, startDepth);
                    }

                    // The close tag uses the same NLO or NLI designation as the opening line.
                    wr.WriteLine($"TXT:</{layerDesignation}>;");
                }
            }
        }

        /// <summary>
        /// For each layer with siding nails, writes NPA points and then FST segments. Siding layers
        /// first get a fixed NAILING_BOARD_OUTSIDE block and the NPP tag in place of NPA. The point
        /// lines themselves always start with NPA.
        /// </summary>
        private void WriteSidingNailsInfo(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            foreach (var layer in analyzedFrame.Layers)
            {
                if (!layer.IsVirtualLayer && !CollectionUtils.IsNullOrEmptyIList(layer.SidingNails))
                {
                    string layerDesignation = "NPA";
                    if (layer.ParsedHostLayer.Layers[0].LayerDesignation ==
                        LayerDesignationType.VerticalSiding ||
                        layer.ParsedHostLayer.Layers[0].LayerDesignation ==
                        LayerDesignationType.HorizontalSiding)
                    {
                        layerDesignation = "NPP";
                        wr.WriteLine($"TXT:<NLO>;");
                        wr.WriteLine($"NAILING_BOARD_OUTSIDE;");
                        wr.WriteLine($"TXT:</NLO>;");
                    }
                    wr.WriteLine($"TXT:<{layerDesignation}>;");
                    foreach (var tuple in layer.SidingNails)
                    {
                        // The NPA pass uses only each tuple's first point. The FST pass below uses
                        // the first two points and the name.
                        XYZ curveStartPoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, tuple.Item1,
                            layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back, false);

                        wr.WriteLine("NPA:{0}:{1}:{2};",
                            MyUnit.ConvertFromApiWithRoundingSpecified(curveStartPoint.X,
                                DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(curveStartPoint.Y,
                                DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(curveStartPoint.Z,
                                DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.CurrentProjectDocument));

                    }

                    wr.WriteLine($"TXT:</{layerDesignation}>;");
                    // The same SidingNails list is walked again. Point count and order match
                    // between the NPA or NPP block and the FST block.
                    layerDesignation = "FST";
                    wr.WriteLine($"TXT:<{layerDesignation}>;");
                    foreach (var tuple in layer.SidingNails)
                    {
                        XYZ startPoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, tuple.Item1,
                            layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back, false);
                        XYZ endPoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, tuple.Item2,
                            layer.ParentBP.Left, layer.ParentBP.Bottom, layer.ParentBP.Back, false);
                        // The nail segment runs from the first point of the tuple to the second.
                        // It carries a fixed 11 and the name taken from the tuple's third item.
                        wr.WriteLine("FST:{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7};",
                            MyUnit.ConvertFromApiWithRoundingSpecified(startPoint.X, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(startPoint.Y, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(startPoint.Z, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(endPoint.X, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(endPoint.Y, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            MyUnit.ConvertFromApiWithRoundingSpecified(endPoint.Z, DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length, DocH.CurrentProjectDocument),
                            11, tuple.Item3.Name);
                    }
                    wr.WriteLine($"TXT:</{layerDesignation}>;");
                }
            }
        }

        /// <summary>
        /// Top and bottom plates each get their own STP block. Each line holds only the panel-local
        /// X of the marking and the marked member's name.
        /// </summary>
        private void WriteElementPositionMarkings(LayeredHostM analyzedFrame, StreamWriter wr)
        {
            // Each non-virtual layer with members is checked separately. A layer can therefore
            // contribute up to two STP blocks, one for top and one for bottom members.
            foreach (var layer in analyzedFrame.Layers)
            {
                if (!layer.IsVirtualLayer && !CollectionUtils.IsNullOrEmptyIList(layer.Members))
                {
                    // The layer qualifies when any member has markings, but only TopStud and
                    // BottomStud members are written below. Markings on any other member type are
                    // not written.
                    if (layer.Members.Any(x => !CollectionUtils.IsNullOrEmptyIList(x.StudMarkings)))
                    {
                        string layerDesignation = "STP";

                        // The top block is written only when at least one top stud carries
                        // markings, so a layer never gets an empty top block.
                        var topMembers = layer.Members.FindAll(x => x.MemberType == ComponentType.TopStud && !CollectionUtils.IsNullOrEmptyIList(x.StudMarkings));
                        if (!CollectionUtils.IsNullOrEmptyIList(topMembers))
                        {
                            wr.WriteLine($"TXT:<{layerDesignation}>;");
                            wr.WriteLine($"PANEL_IDENTIFICATION_TOPRAIL;");
                            foreach (var topMember in topMembers)
                            {
                                foreach (var studMarking in topMember.StudMarkings)
                                {
                                    XYZ startPoint = null;
                                    // The centre perpendicular curve is preferred; the first
                                    // perpendicular curve is used when there is none. A marking
                                    // with neither is skipped.
                                    var centralPerpendicularCurve = studMarking.Marking.CenterCurvePerpedicularToLc ??
                                                                    studMarking.Marking.PerpedicularCurvesToLc
                                                                        .FirstOrDefault();
                                    if (centralPerpendicularCurve != null)
                                    {
                                        // The out point is the only result used here. When the
                                        // helper leaves it null, the marking writes no line.
                                        CutParsingHelperUtils.DistanceFromStartWithRef(centralPerpendicularCurve, topMember.MemberGeometryParser.ParsedBeam.BP, out startPoint);
                                        if (startPoint != null)
                                        {
                                            // The point is moved into panel-local coordinates
                                            // through the layer's ParentBP planes, and only its X
                                            // is written.
                                            startPoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc,
                                                startPoint, layer.ParentBP.Left, layer.ParentBP.Bottom,
                                                layer.ParentBP.Back, false);
                                            wr.WriteLine("STP:{0}:{1};",
                                                MyUnit.ConvertFromApiWithRoundingSpecified(startPoint.X, DisplayUnitType.DUT_MILLIMETERS,
                                                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                                                studMarking.MarkedMember.Name
                                                );
                                        }
                                    }
                                }
                            }
                            wr.WriteLine($"TXT:</{layerDesignation}>;");
                        }

                        // Bottom studs follow the same rules as the top studs above and get their
                        // own STP block after the top one.
                        var bottomMembers = layer.Members.FindAll(x => x.MemberType == ComponentType.BottomStud && !CollectionUtils.IsNullOrEmptyIList(x.StudMarkings));
                        if (!CollectionUtils.IsNullOrEmptyIList(bottomMembers))
                        {
                            wr.WriteLine($"TXT:<{layerDesignation}>;");
                            wr.WriteLine($"PANEL_IDENTIFICATION_BOTTOMRAIL;");
                            foreach (var bottomMember in bottomMembers)
                            {
                                foreach (var studMarking in bottomMember.StudMarkings)
                                {
                                    XYZ startPoint = null;
                                    var centralPerpendicularCurve = studMarking.Marking.CenterCurvePerpedicularToLc ??
                                                                    studMarking.Marking.PerpedicularCurvesToLc
                                                                        .FirstOrDefault();
                                    if (centralPerpendicularCurve != null)
                                    {
                                        CutParsingHelperUtils.DistanceFromStartWithRef(centralPerpendicularCurve, bottomMember.MemberGeometryParser.ParsedBeam.BP, out startPoint);
                                        if (startPoint != null)
                                        {
                                            startPoint = ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc,
                                                startPoint, layer.ParentBP.Left, layer.ParentBP.Bottom,
                                                layer.ParentBP.Back, false);
                                            wr.WriteLine("STP:{0}:{1};",
                                                MyUnit.ConvertFromApiWithRoundingSpecified(startPoint.X, DisplayUnitType.DUT_MILLIMETERS,
                                                    UnitType.UT_Length, DocH.CurrentProjectDocument),
                                                studMarking.MarkedMember.Name
                                                );
                                        }
                                    }
                                }
                            }
                            wr.WriteLine($"TXT:</{layerDesignation}>;");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Members change here: stud, nailer and siding dimensions may be swapped. For sidings,
        /// width and height are first overwritten with the solid-based values. Types not listed
        /// return an empty string and are not written.
        /// </summary>
        public string MemberToString(MemberM m)
        {
            // Invalid, Panel and AngularStud members fall through to the empty string, so they
            // produce no line even though ComponentTypeName has names for them.
            switch (m.MemberType)
            {
                case ComponentType.BottomStud:
                case ComponentType.TopStud:
                case ComponentType.VerticalStud:
                case ComponentType.HorizontalStud:
                    // Studs are swapped before formatting. Example layout:
                    // ST:L:W:H:X:Y:Z:SD:L:WxH:name; for a vertical stud whose back faces along the
                    // host's back normal, SD becomes BEARER.
                    m.SwapDimmensionsIfNeeded(true);
                    // Stud lines repeat length, width and height after the stud type, the last two
                    // joined as WIDTHxHEIGHT, and then the name.
                    return ComponentTypeName(m) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Length, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Width, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Height, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.X,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Y,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Z,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" + DefineStudType(m) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Length, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Width, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + "x" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Height, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" + m.Name + ";";

                // Nailer lines end after the corner Z. Unlike every other written type, they carry
                // no name field.
                case ComponentType.VerticalNailer:
                case ComponentType.HorizontalNailer:
                    m.SwapDimmensionsIfNeeded(true);
                    return ComponentTypeName(m) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Length, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Width, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Height, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.X,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Y,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Z,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ";";
                // Insulation and membrane lines share one layout, type:L:W:H:X:Y:Z:name;, with no
                // dimension swap.
                case ComponentType.Insulation:
                    return ComponentTypeName(m) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Length, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Width, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Height, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.X,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Y,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Z,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" + m.Name + ";";

                case ComponentType.Membrane:
                    return ComponentTypeName(m) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Length, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Width, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Height, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.X,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Y,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Z,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" + m.Name + ";";
                // Width and height are replaced by the solid-based values from the parsed beam
                // before the swap. The stored dimensions are lost for any later reader.
                case ComponentType.VerticalSiding:
                case ComponentType.HorizontalSiding:
                    //swap dims
                    m.Width = m.MemberGeometryParser.ParsedBeam.W_by_Solids;
                    m.Height = m.MemberGeometryParser.ParsedBeam.H_by_Solids;
                    m.SwapDimmensionsIfNeeded(true);
                    return ComponentTypeName(m) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Length, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Width, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Height, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.X,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Y,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Z,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" + m.Name + ";";
                // Sheathing uses the stored dimensions without a swap, and WriteMembers follows
                // its line with BE.
                case ComponentType.Sheathing:
                    return ComponentTypeName(m) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Length, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Width, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.Height, DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.X,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Y,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" +
                           MyUnit.ConvertFromApiWithRoundingSpecified(m.CornerPoints.BLPbyFrameBP.Z,
                               DisplayUnitType.DUT_MILLIMETERS,
                               UnitType.UT_Length, DocH.CurrentProjectDocument) + ":" + m.Name + ";";
            }

            return string.Empty;
        }

        /// <summary>
        /// Only stud types can become BEARER; every other member returns SD. MemberToString calls
        /// this method only for studs.
        /// </summary>
        private string DefineStudType(MemberM m)
        {
            string studType = "SD";
            if (m.MemberType == ComponentType.BottomStud || m.MemberType == ComponentType.TopStud ||
                m.MemberType == ComponentType.HorizontalStud || m.MemberType == ComponentType.VerticalStud)
            {
                // A stud whose back plane normal is parallel or anti-parallel to the host's back
                // normal is marked BEARER; all other studs are SD.
                if (m.MemberGeometryParser.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(m.ParentHost.FramedHost.BP.Back.Normal) ||
                    m.MemberGeometryParser.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(m.ParentHost.FramedHost.BP.Back.Normal.Negate()))

                {
                    studType = "BEARER";
                }
            }


            return studType;
        }


        /// <summary>
        /// Gives the record prefix that starts each member line. The results are fixed codes, or
        /// BOO or BOI followed by the parent layer index.
        /// </summary>
        public string ComponentTypeName(MemberM memberType)
        {
            switch (memberType.MemberType)
            {
                // Invalid and any type without a case give the same "Not recognized" text.
                // MemberToString never formats these types, so that text does not reach the file
                // from there.
                case ComponentType.Invalid:
                    return "Not recognized";
                case ComponentType.BottomStud:
                    return "BS";
                case ComponentType.TopStud:
                    return "TS";
                case ComponentType.VerticalStud:
                    return "ST";
                case ComponentType.HorizontalStud:
                    return "STL";
                // Vertical and horizontal nailers share the BRA code, so the output does not tell
                // them apart by prefix.
                case ComponentType.VerticalNailer:
                    return "BRA";
                    
                case ComponentType.HorizontalNailer:
                    return "BRA";
                    
                case ComponentType.VerticalSiding:
                    // Siding, sheathing and panel members are named BOO when exterior from the
                    // core and BOI otherwise, followed by the parent layer index.
                    return $"{(memberType.ParentLayer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI")}" + memberType.ParentLayer.LayerIndex;
                case ComponentType.HorizontalSiding:
                    return $"{(memberType.ParentLayer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI")}" + memberType.ParentLayer.LayerIndex;
                case ComponentType.Sheathing:
                    return $"{(memberType.ParentLayer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI")}" + memberType.ParentLayer.LayerIndex;

                case ComponentType.Insulation:
                    return "INS";
                case ComponentType.Membrane:
                    return "BRE";
                case ComponentType.Panel:
                    return $"{(memberType.ParentLayer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI")}" + memberType.ParentLayer.LayerIndex;
                case ComponentType.AngularStud:
                    return "STE";


            }

            return "Not recognized";
        }

        /// <summary>
        /// Returns an empty string for unlisted designations; no TXT wrapper tags are written for
        /// such layers.
        /// </summary>
        public string LayerTypeName(LayerM layer)
        {
            // Layer tags use the first sublayer's designation and carry no index, unlike member
            // prefixes. BOO marks a layer and BOO2 a member in it.
            switch (layer.ParsedHostLayer.Layers[0].LayerDesignation)
            {
                case LayerDesignationType.MainFrame:
                    return "FRM";
                case LayerDesignationType.SecondaryFrame:
                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";
                case LayerDesignationType.VerticalSiding:
                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";

                case LayerDesignationType.HorizontalSiding:
                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";

                case LayerDesignationType.Sheathing:
                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";

                case LayerDesignationType.Insulation:
                    return "INS";
                case LayerDesignationType.Membrane:
                    return "BRE";
                case LayerDesignationType.Panel:
                    return layer.CompoundLayerInfo.IsExteriorFromCore ? "BOO" : "BOI";
            }

            return string.Empty;
        }

        //TrimContour
        private void TrimSheatingLayer(
            StreamWriter wr,
            LayeredHostM analyzedFrame,
            ParsedLayerPaneling panelLayer)
        {
            // Each contour runs up to four trimming passes: parts inner loops, isolated sections,
            // bottom and top face sides, and left and right sides. The last three passes have
            // their own try, so a failure skips only that pass for the current contour.
            try
            {
                // Writes trimming lines for each panelling contour. The contours are sorted by the
                // distance of their bottom-left point from the host's left plane, so cuts are
                // written left to right.
                List<ContourAnalyzerByVectors> contours = panelLayer.PanelingContours;

                if (!CollectionUtils.IsNullOrEmptyIList(contours))
                {
                    // The four config items are looked up once per layer with List.Find, which
                    // yields null when a trimming type has no item.
                    var parsingByPartsConfigItem =
                        analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                            .SheetingTrimmingSettings.ConfigItems
                            .Find(x =>
                                x.TrimmingType ==
                                SheetingTrimmingType.FrameElementPartsIntersectionContourTrimming);

                    var parsingByFrameConfigItem =
                        analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                            .SheetingTrimmingSettings.ConfigItems
                            .Find(x =>
                                x.TrimmingType ==
                                SheetingTrimmingType.FrameElementFaceSideContourTrimming);

                    var parsingByFrameSolidConfigItem =
                        analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                            .SheetingTrimmingSettings.ConfigItems
                            .Find(x =>
                                x.TrimmingType ==
                                SheetingTrimmingType.FrameElementIntersectionFacesContourTrimming);

                    var parsingByPeneIsolatedSection =
                        analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                            .SheetingTrimmingSettings.ConfigItems
                            .Find(x =>
                                x.TrimmingType ==
                                SheetingTrimmingType.IsolatedSheetingPartsEdgesTrimming);
                    // Profiles are calculated from parts before sorting because the loops and
                    // sides read below depend on them.
                    contours.ForEach(x => x.CalculateProfileFromParts(true));
                    // OrderBy is a stable sort, so contours at equal distance from the left plane
                    // keep their original relative order.
                    contours = contours.OrderBy(x => x.CornerPoints.BLP.DistanceTo(ProjectionUtils.PointProjectionOnPlane(analyzedFrame.FramedHost.BP.Left, x.CornerPoints.BLP))).ToList();

                    foreach (var contourAnalyzer in contours)
                    {
                        // frameBW is the host's bounding planes. Every pass converts its points
                        // against them, not against the layer's ParentBP.
                        if (contourAnalyzer != null)
                        {
                            var frameBW = analyzedFrame.FramedHost.BP;
                            // The config items found above are used without a null check. A
                            // missing one throws, and this outer try then ends trimming for the
                            // whole layer.
                            if (parsingByPartsConfigItem.Perform)
                            {
                                // The parts pass walks the contour's inner loops, one at a time.
                                if (!CollectionUtils.IsNullOrEmptyIList(contourAnalyzer.InnerLoops))
                                {
                                    foreach (var innerCountourCurves in contourAnalyzer.InnerLoops)
                                    {
                                        var connectedCurves =
                                            CurveArrayUtils.ConnectecConnectedParallelCurves(innerCountourCurves);
                                        if (!CollectionUtils.IsNullOrEmptyIList(connectedCurves))
                                        {
                                            var curves = CurvesAnalyzer
                                                .MakeCurvesGoClockwiseByLowestLeftPoint(DocH.Doc, connectedCurves,
                                                    analyzedFrame.FramedHost.Frame.FrameVectors.LeftToRight,
                                                    analyzedFrame.FramedHost.Frame.FrameVectors.BottomToTop);
                                            // A loop is written only if the clockwise reordering
                                            // returned as many curves as it was given. Otherwise
                                            // the whole loop is skipped.
                                            if (curves.Count == connectedCurves.Count)
                                            {
                                                // Every TrimByCurves call in this class passes
                                                // control code 1 and leaves join at false.
                                                var resultLines = TrimByCurves(frameBW, panelLayer, curves, 1,
                                                    parsingByPartsConfigItem.TiltAngle);

                                                if (!CollectionUtils.IsNullOrEmptyIList(resultLines))
                                                {
                                                    resultLines.ForEach(y => { wr.WriteLine(y); });
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A null ProfileByV counts as having no inner contour curves because
                            // of the null-conditional access in the check.
                            try
                            {
                                if (parsingByPeneIsolatedSection.Perform)
                                {
                                    if (!CollectionUtils.IsNullOrEmptyIList(contourAnalyzer.ProfileByV
                                        ?.InnerContourCurves))
                                    {
                                        foreach (var innerCountourCurves in contourAnalyzer.ProfileByV
                                            .InnerContourCurves)
                                        {
                                            var connectedCurves =
                                                CurveArrayUtils.ConnectecConnectedParallelCurves(
                                                    innerCountourCurves);
                                            if (!CollectionUtils.IsNullOrEmptyIList(connectedCurves))
                                            {
                                                var curves = CurvesAnalyzer
                                                    .MakeCurvesGoClockwiseByLowestLeftPoint(DocH.Doc, connectedCurves,
                                                        analyzedFrame.FramedHost.Frame.FrameVectors.LeftToRight,
                                                        analyzedFrame.FramedHost.Frame.FrameVectors.BottomToTop);
                                                if (curves.Count == connectedCurves.Count)
                                                {
                                                    // The isolated section trimming takes its tilt from
                                                    // its own config item.
                                                    var resultLines = TrimByCurves(frameBW, panelLayer, curves, 1,
                                                        parsingByPeneIsolatedSection.TiltAngle);

                                                    if (!CollectionUtils.IsNullOrEmptyIList(resultLines))
                                                    {
                                                        resultLines.ForEach(y => { wr.WriteLine(y); });
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }


                            try
                            {
                                // Bottom then top: each side is merged, ordered along LeftToRight,
                                // chained from its first curve and written with the face-side
                                // tilt.
                                if (parsingByFrameConfigItem.Perform)
                                {
                                    if (!CollectionUtils.IsNullOrEmptyIList(
                                            contourAnalyzer.BottomSideWithoutInnerCotourLoops))
                                    {
                                        var connectedCurves =
                                            CurveArrayUtils.ConnectecConnectedParallelCurves(
                                                contourAnalyzer.BottomSideWithoutInnerCotourLoops);
                                        connectedCurves =
                                            CurveArrayUtils.OrderCurvesByDirection(connectedCurves,
                                                analyzedFrame.FramedHost.Frame.FrameVectors.LeftToRight, false);
                                        // The curves are chained from the first curve after
                                        // ordering along LeftToRight, so an empty list here throws
                                        // and skips the rest of the face-side trimming.
                                        connectedCurves =
                                            CurveExtensions.FindContourLoopAndMakeCurvesDirectionalByStartPoints(
                                                connectedCurves[0], connectedCurves);
                                        var resultLines = TrimByCurves(frameBW, panelLayer, connectedCurves, 1,
                                            parsingByFrameConfigItem.TiltAngle);

                                        if (!CollectionUtils.IsNullOrEmptyIList(resultLines))
                                        {
                                            resultLines.ForEach(y => { wr.WriteLine(y); });
                                        }
                                    }

                                    if (!CollectionUtils.IsNullOrEmptyIList(
                                            contourAnalyzer.TopSideWithoutInnerCotourLoops))
                                    {
                                        var connectedCurves =
                                            CurveArrayUtils.ConnectecConnectedParallelCurves(
                                                contourAnalyzer.TopSideWithoutInnerCotourLoops);
                                        connectedCurves =
                                            CurveArrayUtils.OrderCurvesByDirection(connectedCurves,
                                                analyzedFrame.FramedHost.Frame.FrameVectors.LeftToRight, false);
                                        connectedCurves =
                                            CurveExtensions.FindContourLoopAndMakeCurvesDirectionalByStartPoints(
                                                connectedCurves[0], connectedCurves);
                                        var resultLines = TrimByCurves(frameBW, panelLayer, connectedCurves, 1,
                                            parsingByFrameConfigItem.TiltAngle);

                                        if (!CollectionUtils.IsNullOrEmptyIList(resultLines))
                                        {
                                            resultLines.ForEach(y => { wr.WriteLine(y); });
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }


                            // The left and right sides are ordered bottom to top with no null or
                            // empty check; a failure only skips this block.
                            try
                            {
                                // Left and right sides are ordered along BottomToTop instead. Both
                                // use the tilt of the intersection-faces config item.
                                if (parsingByFrameSolidConfigItem.Perform)
                                {
                                    var connectedCurves =
                                        CurveArrayUtils.ConnectecConnectedParallelCurves(
                                            contourAnalyzer.LeftSideWithoutInnerCotourLoops);
                                    connectedCurves =
                                        CurveArrayUtils.OrderCurvesByDirection(connectedCurves,
                                            analyzedFrame.FramedHost.Frame.FrameVectors.BottomToTop, false);
                                    var resultLines = TrimByCurves(frameBW, panelLayer, connectedCurves, 1,
                                        parsingByFrameSolidConfigItem.TiltAngle);

                                    if (!CollectionUtils.IsNullOrEmptyIList(resultLines))
                                    {
                                        resultLines.ForEach(y => { wr.WriteLine(y); });
                                    }

                                    connectedCurves =
                                        CurveArrayUtils.ConnectecConnectedParallelCurves(
                                            contourAnalyzer.RightSideWithoutInnerCotourLoops);
                                    connectedCurves =
                                        CurveArrayUtils.OrderCurvesByDirection(connectedCurves,
                                            analyzedFrame.FramedHost.Frame.FrameVectors.BottomToTop, false);
                                    var resultLines1 = TrimByCurves(frameBW, panelLayer, connectedCurves, 1,
                                        parsingByFrameSolidConfigItem.TiltAngle);

                                    if (!CollectionUtils.IsNullOrEmptyIList(resultLines1))
                                    {
                                        resultLines1.ForEach(y => { wr.WriteLine(y); });
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void TrimSidingsLayer(
            StreamWriter wr,
            LayeredHostM analyzedFrame,
            ParsedLayerFrame sidingsLayer
        )
        {
            // The outer try catches anything escaping from the frame trimming below, including
            // failures with the sidings layer itself.
            try
            {
                // Nothing is trimmed unless at least one siding trimming item is enabled; opening
                // cuts are written first.
                if (analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings.ConfigItems
                    .Any(x => x.Perform))
                {
                    // One FramingHost serves both the opening calculation and every total-frame
                    // profile calculation for this layer.
                    FramingHost framingHost = new FramingHost(analyzedFrame.FramedHost.Frame.HostElement);
                    var bp = analyzedFrame.FramedHost.BP;
                    //wall sidings
                    TrimSidingOpenings(wr, framingHost, bp, analyzedFrame, sidingsLayer);

                    // GetConfig may return null. Each use below checks for null before reading
                    // Perform, so a missing setting only disables its own cut.
                    var nearegdeFrameConfig = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                        .SidingTrimmingSettings.GetConfig(SidingTrimmingType
                            .DistanceFromNearesEdgeFramesTrimming);

                    var bottomFramesConfigItem = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                        .SidingTrimmingSettings.GetConfig(SidingTrimmingType.BottomFramesTrimming);

                    var sideFramesConfigItem = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                        .SidingTrimmingSettings.GetConfig(SidingTrimmingType.SideFramesTrimming);


                    // Total frames are gathered from every sublayer that has them and processed in
                    // sublayer order.
                    foreach (TotalFrame totalFrame in sidingsLayer.Layers.Where(x => x.LayerTotalFrames != null)?.SelectMany(x => x.LayerTotalFrames)?.ToList())
                    {

                        // Each total frame gets an offset profile. Its bottom, top, left and right
                        // curve lists are cut only when non-empty and when the matching setting is
                        // enabled.
                        var profileWithOffsets =
                            new SingleFrameProfileWithOffsetsCalculator(totalFrame, framingHost).GetProfileWithOffsets();
                        if (!CollectionUtils.IsNullOrEmptyIList(profileWithOffsets.BottomCurves))
                        {
                            if (bottomFramesConfigItem != null && bottomFramesConfigItem.Perform)
                            {
                                var result = TrimByCurves(bp, sidingsLayer,
                                    profileWithOffsets.BottomCurves, 1, bottomFramesConfigItem.TiltAngle);
                                if (!CollectionUtils.IsNullOrEmptyIList(result))
                                {
                                    result.ForEach(y => { wr.WriteLine(y); });
                                }
                            }
                        }
                        if (!CollectionUtils.IsNullOrEmptyIList(profileWithOffsets.TopCurves))
                        {
                            // Top curves use the nearest-edge frame setting, not a top-specific
                            // one.
                            if (nearegdeFrameConfig != null && nearegdeFrameConfig.Perform)
                            {
                                var result = TrimByCurves(bp, sidingsLayer,
                                     profileWithOffsets.TopCurves, 1, nearegdeFrameConfig.TiltAngle);
                                if (!CollectionUtils.IsNullOrEmptyIList(result))
                                {
                                    result.ForEach(y => { wr.WriteLine(y); });
                                }
                            }
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(profileWithOffsets.LeftSideCurves))
                        {
                            if (sideFramesConfigItem != null && sideFramesConfigItem.Perform)
                            {
                                var result = TrimByCurves(bp, sidingsLayer,
                                    profileWithOffsets.LeftSideCurves, 1, sideFramesConfigItem.TiltAngle);
                                if (!CollectionUtils.IsNullOrEmptyIList(result))
                                {
                                    result.ForEach(y => { wr.WriteLine(y); });
                                }
                            }
                        }

                        if (!CollectionUtils.IsNullOrEmptyIList(profileWithOffsets.RightSideCurves))
                        {
                            // Right side curves use the same side frames setting and tilt as the
                            // left ones.
                            if (sideFramesConfigItem != null && sideFramesConfigItem.Perform)
                            {
                                var result = TrimByCurves(bp, sidingsLayer,
                                    profileWithOffsets.RightSideCurves, 1, sideFramesConfigItem.TiltAngle);
                                if (!CollectionUtils.IsNullOrEmptyIList(result))
                                {
                                    result.ForEach(y => { wr.WriteLine(y); });
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Writes cut lines around openings in the siding layer using the left, top and bottom
        /// opening settings.
        /// </summary>
        private void TrimSidingOpenings(
            StreamWriter wr,
            FramingHost framingHost,
            BoundingPlanes bp,
            LayeredHostM analyzedFrame,
            ParsedLayerFrame sidingLayer)
        {
            // Failures in opening trimming stay inside this try, so TrimSidingsLayer still goes on
            // to the frame trimming.
            try
            {
                // Opening profiles are computed from the first sublayer's compound layer structure
                // only.
                OpeningInLayerCalculator openingInLayerCalculator =
                    new OpeningInLayerCalculator(framingHost, sidingLayer.Layers[0].CompoundLayerStructureInfo);
                List<List<ProfileCurveModel>> profileCurveModels =
                    openingInLayerCalculator.CalculateOffsetedProfiles();

                if (!CollectionUtils.IsNullOrEmptyIList(profileCurveModels))
                {
                    // The settings are fetched only when at least one inner list of profiles is
                    // non-empty.
                    if (profileCurveModels.Any(x => !CollectionUtils.IsNullOrEmptyIList(x)))
                    {
                        var opLeftConfig =
                            analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings
                                .GetConfig(SidingTrimmingType.OpeningLeftSideContourTrimming);

                        var opTopConfig =
                            analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings
                                .GetConfig(SidingTrimmingType.OpeningTopSideContourTrimming);

                        var opBottomConfig =
                            analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings
                                .GetConfig(SidingTrimmingType.OpeningBottomSideContourTrimming);

                        // Each opening profile writes its cuts in the order left, top, right,
                        // bottom.
                        foreach (var profileCurveModelList in profileCurveModels)
                        {
                            foreach (ProfileCurveModel profileCurveModel in profileCurveModelList)
                            {
                                if (profileCurveModel != null)
                                {
                                    if (!CollectionUtils.IsNullOrEmptyIList(profileCurveModel.LeftSideCurves))
                                    {
                                        if (opLeftConfig != null && opLeftConfig.Perform)
                                        {
                                            var result = TrimByCurves(bp, sidingLayer,
                                                profileCurveModel.LeftSideCurves, 1, opLeftConfig.TiltAngle);
                                            if (!CollectionUtils.IsNullOrEmptyIList(result))
                                            {
                                                result.ForEach(y => { wr.WriteLine(y); });
                                            }
                                        }
                                    }
                                    if (!CollectionUtils.IsNullOrEmptyIList(profileCurveModel.TopCurves))
                                    {
                                        if (opTopConfig != null && opTopConfig.Perform)
                                        {
                                            var result = TrimByCurves(bp, sidingLayer,
                                                profileCurveModel.TopCurves, 1, opTopConfig.TiltAngle);
                                            if (!CollectionUtils.IsNullOrEmptyIList(result))
                                            {
                                                result.ForEach(y => { wr.WriteLine(y); });
                                            }
                                        }
                                    }
                                    if (!CollectionUtils.IsNullOrEmptyIList(profileCurveModel.RightSideCurves))
                                    {
                                        // Right side curves reuse the left side setting and its
                                        // tilt.
                                        if (opLeftConfig != null && opLeftConfig.Perform)
                                        {
                                            var result = TrimByCurves(bp, sidingLayer,
                                                profileCurveModel.RightSideCurves, 1, opLeftConfig.TiltAngle);
                                            if (!CollectionUtils.IsNullOrEmptyIList(result))
                                            {
                                                result.ForEach(y => { wr.WriteLine(y); });
                                            }
                                        }
                                    }

                                    if (!CollectionUtils.IsNullOrEmptyIList(profileCurveModel.BottomCurves))
                                    {
                                        if (opBottomConfig != null && opBottomConfig.Perform)
                                        {
                                            var result = TrimByCurves(bp, sidingLayer,
                                                profileCurveModel.BottomCurves, 1, opBottomConfig.TiltAngle);
                                            if (!CollectionUtils.IsNullOrEmptyIList(result))
                                            {
                                                result.ForEach(y => { wr.WriteLine(y); });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds one SL line per straight curve, holding start X, Y, Z, end X, Y, Z, tilt and
        /// control code. Any exception returns the lines built before it, so a partly built list
        /// can be returned.
        /// </summary>
        private List<string> TrimByCurves(
            BoundingPlanes bp, IParsedLayer panelLayer,
            List<Curve> curves, int controlCode, double tiltAngle, bool join = false)
        {
            // The result can be empty, for example when the list contains an arc. Callers test for
            // that before writing.
            var result = new List<string>();
            try
            {
                // With join set, the curves are replaced by their merged parallel runs only when
                // merging yields a non-empty list; otherwise the curves passed in are used as they
                // are.
                if (join)
                {
                    var connectedCurves =
                        CurveArrayUtils.ConnectecConnectedParallelCurves(curves);
                    if (!CollectionUtils.IsNullOrEmptyIList(connectedCurves))
                    {
                        curves = connectedCurves;
                    }
                }
                // A tilt angle of zero from the configuration is treated as unset and replaced by
                // a right angle, so a trimming cut is never written with a zero tilt.
                if (DoubleUtilities.IsDoublesEqual(tiltAngle, 0.0))
                {
                    tiltAngle = Math.PI / 2.0;
                }

                // The tilt written to SL lines is in tenths of a degree: a zero tilt becomes PI/2,
                // which converts to 90 degrees and is written as 900; a tilt of PI/4 is written as
                // 450.
                var tilt = MyUnit.ConvertFromApiWithRounding(tiltAngle,
                    DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, DocH.Doc, true, true) * 10.0;


                // For layers that are not exterior from the core, the layer width in millimetres
                // is added to the start Z only; the end Z gets the width only for exterior layers.
                // So for an interior layer 12 mm wide the start Z is raised by 12 and the end Z by
                // 0, and for an exterior one the other way round.
                var panelingSheathingCurveOffset =
                    panelLayer.Layers[0].CompoundLayerStructureInfo.IsExteriorFromCore
                        ? 0.0
                        : MyUnit.ConvertFromApiWithRounding(
                            panelLayer.Layers[0].CompoundLayerStructureInfo.Layer.Width,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, true, false);
                var bottomSheathingOffset =
                    panelLayer.Layers[0].CompoundLayerStructureInfo.IsExteriorFromCore
                        ? MyUnit.ConvertFromApiWithRounding(
                            panelLayer.Layers[0].CompoundLayerStructureInfo.Layer.Width,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, true, false)
                        : 0.0;
                // If any curve in the list is an arc, no SL line is written for the whole list,
                // not just for the arc.
                if (!curves.Any(x => x is Arc))
                {
                    // Each straight curve gives one SL line, in list order. Every line carries the
                    // same tilt and the same control code.
                    foreach (var curve in curves)
                    {
                        // Both end points are first projected onto the layer plane and then
                        // re-expressed against the panel's left, bottom and back planes, so the X,
                        // Y and Z written are panel-local millimetres.
                        var startPointProjection = ProjectionUtils.PointProjectionOnPlane(panelLayer.Layers[0].PI,
                            CurveUtils.GetEndPoint(curve, 0));

                        var startPointRp =
                            ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, startPointProjection, bp.Left, bp.Bottom,
                                bp.Back, false);

                        var startX = MyUnit.ConvertFromApiWithRounding(startPointRp.X,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, true, false);
                        var startY = MyUnit.ConvertFromApiWithRounding(startPointRp.Y,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, true, false);
                        // Rounding is applied before the layer width offset is added, so the
                        // offset is added to an already rounded value.
                        var startZ = MyUnit.ConvertFromApiWithRounding(startPointRp.Z,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, true, false) +
                                     panelingSheathingCurveOffset;


                        var endPointProjection = ProjectionUtils.PointProjectionOnPlane(panelLayer.Layers[0].PI,
                            CurveUtils.GetEndPoint(curve, 1));

                        var endPointRp =
                            ModelParsingUtils.RecalculatePointByPlanes(DocH.Doc, endPointProjection, bp.Left, bp.Bottom,
                                bp.Back, false);


                        var endX = MyUnit.ConvertFromApiWithRounding(endPointRp.X,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, true, false);
                        var endY = MyUnit.ConvertFromApiWithRounding(endPointRp.Y,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, true, false);
                        var endZ = MyUnit.ConvertFromApiWithRounding(endPointRp.Z,
                            DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, DocH.Doc, true, false) +
                                   bottomSheathingOffset;

                        // Worked example: on an interior layer 12 mm wide, with zero configured
                        // tilt, a curve from (0,0,0) to (600,0,0) in panel-local millimetres gives
                        // SL:0:0:12:600:0:0:900:1; with the default number formatting.
                        result.Add(string.Format("SL:{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7};",
                            startX,
                            startY,
                            startZ,
                            endX, endY, endZ,
                            tilt,
                            controlCode
                        ));
                    }
                }
            }
            catch
            {
            }

            // Exceptions are swallowed, so the lines built before a failure are still returned and
            // written by the caller.
            return result;
        }

        #endregion
    }
}
