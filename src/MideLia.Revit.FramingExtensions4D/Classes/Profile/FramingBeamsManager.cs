/*
 * Keeps the framing beam records of one profile together with a default family symbol, held both
 * as a live object and as its unique id string. InitSymbol and AddFramingBeam set the id, and
 * GetDefaultSymbol turns that id back into a symbol of a given document, falling back to the last
 * symbol held. Lookups by UID search the top-level beams first and only then each beam's split
 * beams. Several members catch every exception and return false, zero or null instead.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ADB = Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile
{
    public class FramingBeamsManager
    {
        private List<DataClasses.FramingBeam> _framingBeams;
        private ADB.FamilySymbol _defaultFs;
        private string _symbolUID;
        public List<DataClasses.FramingBeam> FramingBeams { get => _framingBeams; set => _framingBeams = value; }
        public string SymbolUID { get => _symbolUID; set => _symbolUID = value; }
        /// <summary>
        /// Leaves the list and symbol null; the add methods create the list on first use, and the
        /// lookups treat a null list as empty.
        /// </summary>
        public FramingBeamsManager()
        {
        }
        public FramingBeamsManager(Autodesk.Revit.DB.FamilySymbol defaultFs)
        {
            InitSymbol(defaultFs);
            FramingBeams = new List<DataClasses.FramingBeam>();
        }
        /// <summary>
        /// A null symbol sets SymbolUID to an empty string rather than null.
        /// </summary>
        public void InitSymbol(Autodesk.Revit.DB.FamilySymbol defaultFs)
        {
            try
            {
                _defaultFs = defaultFs;
                if (_defaultFs != null)
                {
                    SymbolUID = defaultFs.UniqueId;
                }
                else { SymbolUID = ""; }
            }
            catch { }
        }
        /// <summary>
        /// Adding a beam overwrites SymbolUID with that beam's symbol id, so the last beam added
        /// decides what GetDefaultSymbol resolves; GetDefaultB keeps using the held symbol until
        /// GetDefaultSymbol runs again.
        /// </summary>
        public void AddFramingBeam(DataClasses.FramingBeam fBeam)
        {
            if (FramingBeams == null)
            {
                FramingBeams = new List<DataClasses.FramingBeam>();
            }
            FramingBeams.Add(fBeam);
            SymbolUID = fBeam.SymbolUID;
        }
        public void AddEmptyFramingBeam(ADB.Document doc)
        {
            if (FramingBeams == null)
            {
                FramingBeams = new List<DataClasses.FramingBeam>();
            }
            DataClasses.FramingBeam framingBeam = new DataClasses.FramingBeam();
            // The new beam takes the default symbol as resolved in doc from the current SymbolUID.
            framingBeam.SetSymbol(GetDefaultSymbol(doc));
            FramingBeams.Add(framingBeam);
        }
        /// <summary>
        /// If the lookup of SymbolUID does not yield a FamilySymbol, the previously held symbol is
        /// returned unchanged, which may be null.
        /// </summary>
        public FamilySymbol GetDefaultSymbol(Document doc)
        {
            Element elem = MideLia.ElementUtils.CollectorUtils.GetElement(doc, SymbolUID);
            if (elem is FamilySymbol defaultFs)
            {
                _defaultFs = defaultFs;
            }
            return _defaultFs;
        }

        /// <summary>
        /// Top-level UIDs are checked before split beams, so a match at either level gives true; a
        /// null list gives false.
        /// </summary>
        public bool IsBeamPresent(string UID)
        {
            try
            {
                if (FramingBeams != null)
                {
                    bool hasIt = FramingBeams.Any(x => x.UID == UID);
                    if (!hasIt)
                    {
                        hasIt = FramingBeams.Any(x => x.SplittedBeams != null && x.SplittedBeams.Any(y => y.UID == UID));
                    }
                    return hasIt;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Reads B from the held default symbol, giving 0 when there is no symbol or the read
        /// throws.
        /// </summary>
        public double GetDefaultB()
        {
            double retVal = 0;
            try
            {
                if (_defaultFs != null)
                {
                    retVal = Utils.FramingBeamUtils.GetB(_defaultFs);
                }
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Same order as IsBeamPresent: a top-level match wins over a split beam with the same UID;
        /// with a null list the call throws, is caught and null is returned.
        /// </summary>
        public DataClasses.FramingBeam Find(string beamUid)
        {
            try
            {
                DataClasses.FramingBeam retVal = FramingBeams.Find(x => x.UID == beamUid);
                if (retVal == null)
                {
                    retVal = FramingBeams.Where(x => x.SplittedBeams != null).SelectMany(x => x.SplittedBeams)
                        .FirstOrDefault(x => x.UID == beamUid);
                }
                return retVal;
            }
            catch { }
            return null;
        }
    }
}
