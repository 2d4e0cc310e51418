using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// Writes the marks of the frame's members: the mark configuration of the frame's kind (for
    /// its host and layer) gives each kind of member (stud type) its framing member name,
    /// description, type and mark, which go into the members' "FM ..." parameters; and the frame's
    /// modules (FM Module Type and Mark) with the host's mark.
    /// </summary>
    public class FrameMarker
    {
        public const string FramingMemberParameter = "FM Framing Member";
        public const string FramingMemberDescriptionParameter = "FM Framing Member Description";
        public const string FramingMemberTypeParameter = "FM Framing Member Type";
        public const string FramingMemberMarkParameter = "FM Framing Member Mark";

        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly MarkConfig _config;

        public FrameMarker(TotalFrame frame, FramingHost frameHost, CompoundStructureLayerInfo layer)
        {
            _frame = frame;
            _frameHost = frameHost;
            _config = MarkConfig.GetConfig(frame.GetConfigurationType(), frameHost, layer);
        }

        public static FrameMarker GetFrameMarker(TotalFrame frame, FramingHost frameHost)
        {
            return new FrameMarker(frame, frameHost, frame.LayerInfo?.MainLayer);
        }

        /// <summary>
        /// Marks every member of the frame after its kind. Members that already carry a mark keep
        /// it unless asked to overwrite. Then writes the frame's modules.
        /// </summary>
        public void SetFramingMark(TotalFrame frame, bool overwriteExisting = false)
        {
            Document doc = _frameHost.Document;
            foreach (StudType studType in Enum.GetValues(typeof(StudType)).Cast<StudType>())
            {
                if (studType == StudType.INVALID)
                {
                    continue;
                }
                List<FamilyInstance> beams = frame.GetBeams(doc, new List<StudType> { studType });
                if (!overwriteExisting)
                {
                    beams = beams.Where(x => string.IsNullOrEmpty(x.LookupParameter(FramingMemberMarkParameter)?.AsString())).ToList();
                }
                SetFramingMark(beams, studType);
            }
            SetFmModules(frame);
        }

        /// <summary>
        /// Writes the frame's modules (FmModuleWriter) with the host's mark: the studs as the
        /// host's module, then the T joins, the additional vertical blocks, the noggings, and the
        /// frame ends with the noggings in their blocks, each a module of its own.
        /// </summary>
        private void SetFmModules(TotalFrame frame)
        {
            Document doc = _frameHost.Document;
            string wallMark = _frameHost.ParentHost.GetMark();
            var writer = new FmModuleWriter(doc, wallMark);
            writer.SetStudsFmModule(frame);
            if (frame.TJoinsManger != null)
            {
                writer.SetFmModule(frame.TJoinsManger);
            }
            frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks?.ForEach(x => writer.SetFmModule(x));
            frame.GetNoggingManagers(true, true, true).Where(x => x != null).ToList().ForEach(x => writer.SetFmModule(x, frame));
            FrameEndsFMModuleWriter.SetFmModule(frame, doc, wallMark);
        }

        /// <summary>
        /// Marks the members as members of the kind.
        /// </summary>
        public void SetFramingMark(List<FamilyInstance> beams, StudType studType)
        {
            MarkParameters mark = _config?.GetMarkParameters(studType);
            if (mark == null || beams == null)
            {
                return;
            }
            foreach (FamilyInstance beam in beams.Where(x => x != null))
            {
                beam.SetParameterValue(FramingMemberParameter, mark.FramingMember ?? string.Empty);
                beam.SetParameterValue(FramingMemberDescriptionParameter, mark.FramingMemberDescription ?? string.Empty);
                beam.SetParameterValue(FramingMemberTypeParameter, mark.FramingMemberType ?? string.Empty);
                beam.SetParameterValue(FramingMemberMarkParameter, mark.FramingMemberMark ?? string.Empty);
            }
        }
    }
}
