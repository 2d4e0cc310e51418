/*
 * Holds one profile curve in two forms, a serializable copy and a live Revit curve that is not
 * serialized, plus a FramingBeamsManager for the beams placed along it. GetCurve prefers the live
 * curve, then an arc rebuilt from the stored curve when it has a midpoint, then a straight line
 * between the stored endpoints; length, vector, endpoints, the equality test and pushed copies all
 * derive from it. Beam queries walk each framing beam and its split beams and resolve their Revit
 * instances in the given document. Most members catch every exception and fall back to an empty,
 * zero, false or unmoved result.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile
{
    public class ProfileCurve : DataClasses.BHElement
    {
        /// <summary>
        /// Serializable copy of the curve, used to rebuild the geometry when no live curve is held.
        /// </summary>
        private DataClasses.SerializableCurve _curve;
        private FramingBeamsManager _framingBeamsMngr;
        /// <summary>
        /// Live curve set only by SetCurve; an instance made by the parameterless constructor has
        /// none, so GetCurve rebuilds from the serializable copy.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        private Curve INSTANCE_CURVE;
        public ProfileCurve() { }
        public ProfileCurve(Curve curve, Autodesk.Revit.DB.FamilySymbol framingSymbol)
        {
            SetCurve(curve);
            _framingBeamsMngr = new FramingBeamsManager(framingSymbol);
        }
        public FramingBeamsManager FramingBeamsMngr { get => _framingBeamsMngr; set => _framingBeamsMngr = value; }
        /// <summary>
        /// Width comes from the first top-level beam when beams exist, otherwise from the manager's
        /// default symbol, and is 0 when there is no manager.
        /// </summary>
        public double GetB()
        {
            try
            {
                if (FramingBeamsMngr != null)
                {
                    if (HasFramingBeams())
                        return FramingBeamsMngr.FramingBeams.First().B;
                    else
                        return FramingBeamsMngr.GetDefaultB();
                }
            }
            catch { }
            return 0;
        }
        public DataClasses.SerializableCurve Curve { get => _curve; set => _curve = value; }
        /// <summary>
        /// Removal runs in three full passes over the list: main beams, then split beams, then
        /// brace and header beams; an exception stops the remaining passes, and the result is
        /// default(bool), false, in every case.
        /// </summary>
        public bool RemoveAllBeams(Document doc)
        {
            try
            {
                if (HasFramingBeams())
                {
                    FramingBeamsMngr.FramingBeams.ForEach(x => x.RemoveBeam(doc));
                    FramingBeamsMngr.FramingBeams.ForEach(x => x.RemoveSplittedBeams(doc));
                    FramingBeamsMngr.FramingBeams.ForEach(x => x.RemoveBraceHeaderBeams(doc));
                }
            }
            catch { }
            return default;
        }
        public bool HasFramingBeams()
        {
            return FramingBeamsMngr?.FramingBeams != null && FramingBeamsMngr.FramingBeams.Count > 0;
        }
        /// <summary>
        /// Gathers instances beam by beam through GetBeamAndSplittedBeams, passing the flag
        /// through; if one beam throws, the instances collected before it are still returned.
        /// </summary>
        public List<Autodesk.Revit.DB.FamilyInstance> GetAllBeams(Document doc, bool getHeaderBraceBeams = true)
        {
            List<Autodesk.Revit.DB.FamilyInstance> retVal = new List<Autodesk.Revit.DB.FamilyInstance>();
            try
            {
                if (HasFramingBeams())
                {
                    foreach (DataClasses.FramingBeam fB in FramingBeamsMngr.FramingBeams)
                    {
                        retVal.AddRange(fB.GetBeamAndSplittedBeams(doc, getHeaderBraceBeams));
                    }
                }
            }
            catch { }
            return retVal;
        }
        /// <summary>
        /// Flattens each top-level beam together with its split beams into one list of records,
        /// without resolving any Revit instances.
        /// </summary>
        public List<DataClasses.FramingBeam> GetAllFramingBeams()
        {
            List<DataClasses.FramingBeam> retVal = new List<DataClasses.FramingBeam>();
            try
            {
                if (HasFramingBeams())
                {
                    foreach (DataClasses.FramingBeam fB in FramingBeamsMngr.FramingBeams)
                    {
                        retVal.AddRange(fB.GetFramingBeamAndSplittedFramingBeams());
                    }
                }
            }
            catch { }
            return retVal;
        }
        /// <summary>
        /// Each top-level beam first takes B from its own instance; then every split beam with an
        /// instance refreshes its B and copies its B and H onto the parent, so the last such split
        /// wins, e.g. splits reading 0.3 and 0.4 leave the parent at 0.4.
        /// </summary>
        public void RefreshB(Document doc)
        {
            try
            {
                if (HasFramingBeams())
                {
                    foreach (DataClasses.FramingBeam fb in FramingBeamsMngr.FramingBeams)
                    {
                        if (fb != null)
                        {
                            Autodesk.Revit.DB.FamilyInstance fi = fb.GetBeam(doc) as Autodesk.Revit.DB.FamilyInstance;
                            if (fi != null)
                            {
                                fb.B = Utils.FramingBeamUtils.GetB(fi);
                            }
                            if (fb.SplittedBeams != null)
                            {
                                foreach (DataClasses.FramingBeam fsb in fb.SplittedBeams)
                                {
                                    if (fsb != null)
                                    {
                                        Autodesk.Revit.DB.FamilyInstance fi1 = fsb.GetBeam(doc) as Autodesk.Revit.DB.FamilyInstance;
                                        if (fi1 != null)
                                        {
                                            fsb.B = Utils.FramingBeamUtils.GetB(fi1);
                                            // The split's H is copied as stored; only B is reread
                                            // from the instance.
                                            fb.B = fsb.B;
                                            fb.H = fsb.H;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Only top-level beams whose Tag equals tag are included, each followed by its split
        /// beams' instances; beams or splits without a resolvable instance are skipped.
        /// </summary>
        public List<Autodesk.Revit.DB.FamilyInstance> GetAllBeams(Document doc, string tag, bool getHeaderBraceBeams = true)
        {
            List<Autodesk.Revit.DB.FamilyInstance> retVal = new List<Autodesk.Revit.DB.FamilyInstance>();
            try
            {
                if (HasFramingBeams())
                {
                    foreach (DataClasses.FramingBeam fB in FramingBeamsMngr.FramingBeams)
                    {
                        if (fB != null && fB.Tag == tag)
                        {
                            Autodesk.Revit.DB.FamilyInstance fi = fB.GetBeam(doc) as Autodesk.Revit.DB.FamilyInstance;
                            if (fi != null)
                            {
                                retVal.Add(fi);
                            }
                            if (fB.SplittedBeams != null)
                            {
                                foreach (DataClasses.FramingBeam fsb in fB.SplittedBeams)
                                {
                                    if (fsb != null)
                                    {
                                        Autodesk.Revit.DB.FamilyInstance fi1 = fsb.GetBeam(doc) as Autodesk.Revit.DB.FamilyInstance;
                                        if (fi1 != null)
                                        {
                                            retVal.Add(fi1);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return retVal;
        }
        /// <summary>
        /// Returns the lock state of the first non-null instance gathered by GetAllBeams, including
        /// header and brace beams, or false when there is none.
        /// </summary>
        internal bool IsAnyBeamLocked(Document doc)
        {
            try
            {
                List<Autodesk.Revit.DB.FamilyInstance> fbs = GetAllBeams(doc, true);
                foreach (Autodesk.Revit.DB.FamilyInstance fb in fbs)
                {
                    if (fb != null)
                    {
                        return Utils.BeamCreator.IsBeamLocked(fb);
                    }
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// True when at least one framing beam resolves to one or more instances in doc, header and
        /// brace beams included.
        /// </summary>
        internal bool HasBeams(Document doc)
        {
            try
            {
                if (HasFramingBeams())
                {
                    return FramingBeamsMngr.FramingBeams.Any(x => x.GetBeamAndSplittedBeams(doc, true).Any());
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Builds a bounded line from the stored start and end points; returns null if either point
        /// or the curve is missing.
        /// </summary>
        public Line GetLine()
        {
            Line retVal = null;
            try
            {
                if (Curve != null && Curve.StartPoint != null && Curve.EndPoint != null)
                {
                    retVal = LineUtils.NewLineBound(Curve.StartPoint.GetXYZ(), Curve.EndPoint.GetXYZ());
                }
            }
            catch { }
            return retVal;
        }
        /// <summary>
        /// The live curve is returned as a clone, so callers can change the result without touching
        /// the held curve.
        /// </summary>
        public Curve GetCurve()
        {
            try
            {
                if (INSTANCE_CURVE != null)
                {
                    return INSTANCE_CURVE.Clone();
                }
                else
                if (Curve.MidPoint != null)
                {
                    Arc nArc = Curve.GetArc();
                    return nArc;
                }
            }
            catch { }
            // Reached when there is no live curve, no midpoint, or an exception; the result can be
            // null.
            return GetLine();
        }
        public double GetLength()
        {
            try
            {
                // A null curve from GetCurve throws here and gives a length of 0.
                return GetCurve().ApproximateLength;
            }
            catch { }
            return 0;
        }
        public XYZ GetVector()
        {
            try
            {
                return VectorUtils.GetVectorOfCurve(GetCurve());
            }
            catch { }
            return XYZ.Zero;
        }
        public XYZ GetStartPoint()
        {
            return CurveUtils.GetEndPoint(GetCurve(), 0);
        }
        public XYZ GetEndPoint()
        {
            return CurveUtils.GetEndPoint(GetCurve(), 1);
        }
        /// <summary>
        /// Keeps the serializable copy and the live curve in step; call this rather than setting
        /// Curve alone.
        /// </summary>
        public void SetCurve(Curve c)
        {
            Curve = new DataClasses.SerializableCurve(c);
            INSTANCE_CURVE = c;
        }
        /// <summary>
        /// Direction does not matter: a stored curve A→B equals c running B→A because each stored
        /// end is matched against both ends of c.
        /// </summary>
        internal bool IsEqualCurves(Curve c)
        {
            try
            {
                XYZ sp = CurveUtils.GetEndPoint(c, 0);
                XYZ ep = CurveUtils.GetEndPoint(c, 1);
                XYZ cSp = GetStartPoint();
                XYZ cEp = GetEndPoint();
                if (cSp.IsAlmostEqualTo(sp) || cSp.IsAlmostEqualTo(ep))
                {
                    if (cEp.IsAlmostEqualTo(sp) || cEp.IsAlmostEqualTo(ep))
                        return true;
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Translates a copy of the curve by pushVector scaled by offset, e.g. a unit X vector and
        /// offset 2 move it 2 internal units along X; on failure the unmoved curve is returned.
        /// </summary>
        internal Curve GetCurvePushed(Autodesk.Revit.DB.XYZ pushVector, double offset)
        {
            Curve retVal = GetCurve();
            try
            {
                return retVal.CreateTransformed(Transform.CreateTranslation(pushVector * offset));
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Not written to XML, so it is false after deserialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool CopyFrameFixedThis { get; set; }

        /// <summary>
        /// Null manager, null list or null beams count as having no splits.
        /// </summary>
        public bool HasSplits()
        {
            return FramingBeamsMngr?.FramingBeams?.Any(fb => fb?.HasSplits() == true) == true;
        }
    }
}
