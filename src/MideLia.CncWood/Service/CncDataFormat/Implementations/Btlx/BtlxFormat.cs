using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using BTLxXml;
using MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.ElementExtentions;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.Enums;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace MideLia.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// The BTLx file format (BTLx 1.1): every beam of the exported frames becomes a part with its
    /// processings, and the parts of one file are written as one BTLx document with
    /// XmlSerializer. Each frame gets its own file, unless its configuration names a host
    /// parameter to join files by: then the frames of one configuration with the same value of
    /// that parameter share a file.
    /// </summary>
    public class BtlxFormat : ICncFormat
    {
        public const string BtlxNamespace = "http://www.design2machine.com";

        private readonly DocumentContainer _docH;
        private readonly FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;
        private readonly IBeamAsPartProvider _beamAsPartProvider;

        private readonly List<BtlxJob> _jobs = new List<BtlxJob>();

        public BtlxFormat(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider,
            IBeamAsPartProvider beamAsPartProvider)
        {
            _docH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
            _beamAsPartProvider = beamAsPartProvider;
        }

        /// <summary>
        /// Makes the parts of every beam of every layer of the frames and groups the frames into
        /// files. Beams that give no part are left out; a frame without parts gives no file.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            foreach (var frame in parsedFrames ?? new List<IParsedHost>())
            {
                var parts = new List<PartType>();
                foreach (var layer in frame.Layers ?? new List<IParsedLayer>())
                {
                    foreach (var beam in layer.ParsedBeams ?? new List<IParsedBeamWithCuts>())
                    {
                        var part = _beamAsPartProvider.Provide(new BeamAsPartProviderArgs(frame, layer, beam));
                        if (part != null)
                        {
                            parts.Add(part);
                        }
                    }
                }

                if (!parts.Any())
                {
                    continue;
                }

                var config = frame.Frame.FrameAnalyzerConfig;
                var key = (config?.ExportConfig?.GUID ?? "") + "|" + JoinedFileKey(frame, config);
                var job = _jobs.FirstOrDefault(j => j.Key == key);
                if (job == null)
                {
                    job = new BtlxJob(key, config);
                    _jobs.Add(job);
                }

                job.Frames.Add(frame);
                job.Parts.AddRange(parts);
            }

            return _jobs.Any();
        }

        /// <summary>
        /// Writes one BTLx file for each job into the configuration's export folder, replacing a
        /// file of the same name. True when at least one file was written.
        /// </summary>
        public bool PersistData()
        {
            var result = false;
            foreach (var job in _jobs)
            {
                var fileNameAndFolder = _fileNameAndFolderCachedProvider.Provide(job.Config);
                var folder = fileNameAndFolder.FolderCreator.Create();
                if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
                {
                    continue;
                }

                var fullName = Path.Combine(folder, fileNameAndFolder.FileNameProvider.GenerateFileName(job.Frames));
                try
                {
                    Write(CreateDocument(job, fullName), fullName);
                    result = true;
                }
                catch (Exception)
                {
                    // A file that can't be written is skipped; the other files are still written.
                }
            }

            return result;
        }

        /// <summary>
        /// Serialises the document to the path as UTF-8 BTLx, with the BTLx namespace as the
        /// default namespace.
        /// </summary>
        public static void Write(BTLx document, string path)
        {
            var serializer = new XmlSerializer(typeof(BTLx));
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", BtlxNamespace);
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var writer = XmlWriter.Create(path, settings))
            {
                serializer.Serialize(writer, document, namespaces);
            }
        }

        private BTLx CreateDocument(BtlxJob job, string fullName)
        {
            var now = DateTime.Now;
            var exportConfig = job.Config?.ExportConfig;
            return new BTLx
            {
                FileHistory = new FileHistoryType
                {
                    InitialExportProgram = new InitialExportProgramType
                    {
                        ProgramName = CurrentComponent.Component.DisplayName,
                        ProgramVersion = CurrentComponent.Component.DisplayVersion,
                        ComputerName = Environment.MachineName,
                        UserName = Environment.UserName,
                        FileName = _docH.CurrentProjectFileNameWithoutExtension,
                        Date = now.ToString("yyyy-MM-dd"),
                        Time = now.ToString("HH:mm:ss")
                    }
                },
                Project = new ProjectType
                {
                    Name = exportConfig?.ProjectNameValue,
                    Number = exportConfig?.ObjectNumberValue,
                    Parts = new ProjectTypeParts { Part = job.Parts }
                }
            };
        }

        /// <summary>
        /// The value of the host parameter the configuration joins files by; the host's own id when
        /// none is set or the host lacks it, so the frame gets a file of its own.
        /// </summary>
        private static string JoinedFileKey(IParsedHost frame, FrameAnalyzerConfiguration config)
        {
            var parameterName = config?.ExportConfig?.AssemblyStationConfig?.JoinedFileNameParameter;
            if (string.IsNullOrWhiteSpace(parameterName))
            {
                return frame.Frame.HostElement.UniqueId;
            }

            var parameter = frame.Frame.HostElement.LookupParameter(parameterName);
            if (parameter == null)
            {
                return frame.Frame.HostElement.UniqueId;
            }

            return parameter.StorageType == StorageType.String ? parameter.AsString() ?? "" : parameter.AsValueString() ?? "";
        }

        /// <summary>
        /// The BTLx storey type of a framed host: wall, ceiling (floors and ceilings) or roof;
        /// empty for other hosts.
        /// </summary>
        public static string DefineElementStoreyType(Element frameHost)
        {
            if (frameHost is Wall)
            {
                return "wall";
            }

            if (frameHost is Floor || frameHost is Ceiling)
            {
                return "ceiling";
            }

            if (frameHost is RoofBase)
            {
                return "roof";
            }

            return "";
        }

        /// <summary>
        /// The BTLx reference side a processing at the given position is measured on: the long
        /// sides 1 to 4 (side 1 is the member's reference side, the others follow round it), 5 the
        /// start and 6 the end. The front of a member or of a sheathing layer, as seen from the
        /// frame, is the reference side 1 and its back the side across, 3. With opposite, the side
        /// across from the position's side is given (1-3, 2-4, 5-6).
        /// </summary>
        public static uint GetRederenceSide(CutPosition position, bool opposite = false)
        {
            uint side;
            switch (position)
            {
                case CutPosition.Side2:
                    side = 2;
                    break;
                case CutPosition.Side3:
                case CutPosition.MemberBack:
                case CutPosition.OnLayerSheathingBack:
                    side = 3;
                    break;
                case CutPosition.Side4:
                    side = 4;
                    break;
                case CutPosition.Start1:
                    side = 5;
                    break;
                case CutPosition.End1:
                    side = 6;
                    break;
                default:
                    side = 1;
                    break;
            }

            if (!opposite)
            {
                return side;
            }

            return side == 5 ? 6u : side == 6 ? 5u : (side + 1) % 4 + 1;
        }

        /// <summary>
        /// The frames and parts that go into one BTLx file.
        /// </summary>
        private class BtlxJob
        {
            public BtlxJob(string key, FrameAnalyzerConfiguration config)
            {
                Key = key;
                Config = config;
            }

            public string Key { get; }

            public FrameAnalyzerConfiguration Config { get; }

            public List<IParsedHost> Frames { get; } = new List<IParsedHost>();

            public List<PartType> Parts { get; } = new List<PartType>();
        }
    }
}
