using System.Linq;
using Autodesk.Revit.DB.Structure;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    /// <summary>
    /// XML repository of single-opening configurations (one folder per framing configuration and
    /// opening kind). After each reload, with a filter set, only the configurations of the
    /// opening kind are kept, and their validity is checked against the material's types.
    /// </summary>
    public class FrameInfoOpeningConfigRepository<T> : XmlConfigurationRepositoryBase<T>
        where T : FrameInfoOpeningConfig
    {
        public StructuralMaterialType CurrentMaterialType;

        public BeamTypesCahce GlobalBeams;

        public WallOpeningType CurrentOpeningType;

        /// <summary>
        /// Only configurations of CurrentOpeningType are kept.
        /// </summary>
        public bool FilterByOpeningType;

        public FrameInfoOpeningConfigRepository(string path, bool createDirecotryIfNotExists = true)
            : base(path, createDirecotryIfNotExists)
        {
        }

        /// <summary>
        /// A repository for the material and opening kind, loaded at once.
        /// </summary>
        public FrameInfoOpeningConfigRepository(string path, StructuralMaterialType mt, BeamTypesCahce beamCache,
            WallOpeningType openingType, bool createDirecotryIfNotExists = true)
            : base(path, createDirecotryIfNotExists)
        {
            CurrentMaterialType = mt;
            GlobalBeams = beamCache;
            CurrentOpeningType = openingType;
            FilterByOpeningType = true;
            ReLoad();
        }

        /// <summary>
        /// The repository of the folder, loaded, without filter or type check.
        /// </summary>
        public static FrameInfoOpeningConfigRepository<T> GeRepository(string path)
        {
            var repo = new FrameInfoOpeningConfigRepository<T>(path, false);
            repo.ReLoad();
            return repo;
        }

        public override void AfterReload()
        {
            try
            {
                if (FilterByOpeningType && Configurations != null)
                {
                    var openingType = CurrentOpeningType;
                    Configurations = Configurations.Where(x => x?.Item != null && x.Item.OpeningType == openingType).ToList();
                }
            }
            catch
            {
                // The unfiltered list stays.
            }

            if (GlobalBeams == null || Configurations == null)
            {
                return;
            }
            foreach (var item in Configurations)
            {
                try
                {
                    if (item?.Item != null)
                    {
                        item.Item.IsValid = item.Item.IsAllOpeningTypesValid(CurrentMaterialType, GlobalBeams);
                    }
                }
                catch
                {
                    // The item keeps the validity it was stored with.
                }
            }
        }
    }
}
