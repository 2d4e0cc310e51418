/*
 * Holds the vertical-hole settings and five lists of hole instances, and gathers or refreshes the
 * beams of each hole's created segment. Both the settings setter and the settings constructor call
 * InitAdditionalTabs. The setter derives its two flags from StudsType, while the constructor takes
 * them as arguments.
 */
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;


namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles {
    public class VerticalHolesManager {

        private VerticalHolesInfo _vertHoleSettings;

        public VerticalHolesInfo VertHoleSettings {
            get { return _vertHoleSettings; }
            // DetailsOnHorizontal sets only the first flag, DetailsOnStud only the second, and
            // other stud types set neither. With a null value the field is still assigned and the
            // exception is ignored.
            set {
                _vertHoleSettings = value;
                try {
                    _vertHoleSettings.InitAdditionalTabs(_vertHoleSettings.StudsType == StudType.DetailsOnHorizontal, _vertHoleSettings.StudsType == StudType.DetailsOnStud);
                }
                catch {
                }
               
            }
        }

        /// <summary>
        /// The five lists start empty but can be reassigned to null, hence the null-conditional
        /// walks below.
        /// </summary>
        public List<VerticalHoleInstance> Holes {
            get; set;
        } = new List<VerticalHoleInstance>();

        public List<VerticalHoleInstance> Holes1 {
            get; set;
        } = new List<VerticalHoleInstance>();

        public List<VerticalHoleInstance> Holes2 {
            get; set;
        } = new List<VerticalHoleInstance>();

        public List<VerticalHoleInstance> Holes3 {
            get; set;
        } = new List<VerticalHoleInstance>();
        
        public List<VerticalHoleInstance> Holes4 {
            get; set;
        } = new List<VerticalHoleInstance>();

        public VerticalHolesManager() {
        }

        /// <summary>
        /// Assigns the field directly, bypassing the setter, so the tab flags come from the
        /// arguments rather than StudsType.
        /// </summary>
        public VerticalHolesManager(VerticalHolesInfo verticalHolesInfo, bool isDetailsOnHorizontal, bool isDetailsOnStud) {
            _vertHoleSettings = verticalHolesInfo;
            try {
                _vertHoleSettings.InitAdditionalTabs(isDetailsOnHorizontal, isDetailsOnStud);
            }
            catch {
            }
        }

        /// <summary>
        /// Walks Holes, then Holes1 to Holes4. A hole with a null CreatedSegment throws, and the
        /// beams collected up to that point are returned.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc) {
            var allBeams = new List<FamilyInstance>();
            try {
              
                Holes?.ForEach(x => {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });
                Holes1?.ForEach(x => {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });

                Holes2?.ForEach(x => {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });

                Holes3?.ForEach(x => {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });

                Holes4?.ForEach(x => {
                    allBeams.AddRange(x.CreatedSegment.GetAllBeams(doc));
                });
                
            }
            catch { }
            return allBeams;
        }

        /// <summary>
        /// Refreshes every hole's segment curve in the same list order; an exception stops all
        /// remaining holes.
        /// </summary>
        public void RefreshB(Document doc) {
            try {
              
                Holes?.ForEach(x => {
                    x.CreatedSegment.ProfileCurve.RefreshB(doc);                    
                });
                Holes1?.ForEach(x => {
                    x.CreatedSegment.ProfileCurve.RefreshB(doc);
                });

                Holes2?.ForEach(x => {
                    x.CreatedSegment.ProfileCurve.RefreshB(doc);
                });

                Holes3?.ForEach(x => {
                    x.CreatedSegment.ProfileCurve.RefreshB(doc);
                });

                Holes4?.ForEach(x => {
                    x.CreatedSegment.ProfileCurve.RefreshB(doc);
                });
                
            }
            catch { }
        }
    }
}
