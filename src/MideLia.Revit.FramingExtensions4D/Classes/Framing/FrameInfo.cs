/*
 * Groups pre-framing validation errors by the framing host that caused them and turns each error
 * code into localized report and resolution text. FrameInfo holds half widths plus left and right
 * lists of pitch angles and segment lengths for one frame profile, and derives per-joint offsets,
 * half-angle differences and adjusted lengths from them on each read. The pitch and length lists
 * must be assigned before the derived properties are read. Each derived getter clears and refills
 * one shared backing list, and L_L_Drop and L_R_Drop in turn read DL and DR.
 */
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using System.Linq;
using MideLia.Utilities;
using System;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Records one pre-framing validation error together with every framing host, and each of its
    /// layer configurations, that produced it.
    /// </summary>
    internal class PreFrameValidationInfoItem
    {
        public PreFrameValidationError PreFrameValidationError { get; set; }
        /// <summary>
        /// Starts empty and is filled through AddFrameHost, which keeps one entry per direct host
        /// element id.
        /// </summary>
        public List<FramingHostAndFramedLayerConfig> FrameHosts { get; set; } = new List<FramingHostAndFramedLayerConfig>();
        /// <summary>
        /// Unlike FrameHosts, this list is not initialized and stays null until assigned.
        /// </summary>
        public List<ElementType> FrameHostTypes { get; set; }
        public string ConfigurationName { get; set; }

        public PreFrameValidationInfoItem(PreFrameValidationError error)
        {
            PreFrameValidationError = error;
        }

        /// <summary>
        /// Chains to the single-argument constructor so the error is set before the name.
        /// </summary>
        public PreFrameValidationInfoItem(PreFrameValidationError error, string configurationName) : this(error)
        {
            ConfigurationName = configurationName;
        }

        /// <summary>
        /// Pairs one framing host with the layer configurations of it that hit this error; the
        /// constructor seeds the list with the first configuration.
        /// </summary>
        internal class FramingHostAndFramedLayerConfig
        {
            public FramingServices.FramingHost FrameHost;
            public List<HostObjectLayerConfigVM> LayerConfigs = new List<HostObjectLayerConfigVM>();

            public FramingHostAndFramedLayerConfig(FramingServices.FramingHost frameHost, HostObjectLayerConfigVM layerConfig)
            {
                FrameHost = frameHost;
                LayerConfigs.Add(layerConfig);
            }

            /// <summary>
            /// Appends without checking for duplicates, so a configuration added twice appears
            /// twice.
            /// </summary>
            public void AddLayerConfig(HostObjectLayerConfigVM layerConfig)
            {
                LayerConfigs.Add(layerConfig);
            }
        }

        /// <summary>
        /// Helper method to add frame hosts  LayerConfigs.. Useful for pre validation dialog
        /// </summary>
        /// <param name="frameHost"></param>
        /// <param name="layerConfig"></param>
        internal void AddFrameHost(FramingServices.FramingHost frameHost, HostObjectLayerConfigVM layerConfig)
        {
            // Any exception during the lookup or insertion is swallowed, so a call that throws
            // adds nothing and the caller is not told.
            try
            {
                // Hosts are matched by the Id of their DirectFrameHost, so two FramingHost objects
                // wrapping the same element share one entry; for example, two layers of one wall
                // give one entry with two LayerConfigs.
                var frameHostExist = FrameHosts.Find(x => x.FrameHost.DirectFrameHost.Id == frameHost?.DirectFrameHost?.Id);
                if (frameHostExist != null)
                {
                    frameHostExist.AddLayerConfig(layerConfig);
                    return;
                }
                else
                {
                    FrameHosts.Add(new FramingHostAndFramedLayerConfig(frameHost, layerConfig));
                    return;
                }
            }
            catch
            { }
        }
    }

    /// <summary>
    /// Supperted validation message types when doing pre frame validation
    /// </summary>
    public static class PreFrameValidationErrorExtensions
    {
        /// <summary>
        /// True only for LayerHasNoConfigurationAssigned and ConfigurationNoLongerExists; every
        /// other value, including Valid, gives false.
        /// </summary>
        public static bool IsPickFrameConfigurationAllowed(this PreFrameValidationError validationType)
        {
            return (validationType == PreFrameValidationError.LayerHasNoConfigurationAssigned || validationType == PreFrameValidationError.ConfigurationNoLongerExists);
        }

        /// <summary>
        /// Fetches a localized template by key and fills its placeholder from the argument that
        /// belongs to that error, so arguments unrelated to the given error may be null. Valid and
        /// unknown values give an empty string.
        /// </summary>
        public static string GetReportValidationString(this PreFrameValidationError validationType, HostObjectLayerConfigVM layerLinkInfo, string framingTypes, string configurationNameFromParameter)
        {
            switch (validationType)
            {
                case PreFrameValidationError.LayerHasNoConfigurationAssigned:
                    return Utils.FramingLocalizationUtils.GetString("globalMessageLayerHasNoConfigurationAssigned");
                case PreFrameValidationError.ConfigurationNoLongerExists:
                    // When layerLinkInfo is null the null-conditional yields null, and
                    // string.Format inserts empty text for it.
                    return string.Format(Utils.FramingLocalizationUtils.GetString("globalMessageConfigurationNoLongerExists"), layerLinkInfo?.ConfigurationName );
                case PreFrameValidationError.NoLayerTypeInWallType:
                    return string.Format(Utils.FramingLocalizationUtils.GetString("globalMessageNoLayerTypeInWallType"), framingTypes);
                case PreFrameValidationError.PartFramingIsDisabled:
                    return Utils.FramingLocalizationUtils.GetString("globalMessagePartFramingIsDisabled");
                case PreFrameValidationError.LayerFramingIsDisabled:
                    return Utils.FramingLocalizationUtils.GetString("globalMessageLayerFramingIsDisabled");
                case PreFrameValidationError.ConfigurationNameFromParameterIsInvalid:
                    return string.Format(Utils.FramingLocalizationUtils.GetString("globalMessageConfigurationNameFromPatrameterIsInvalid"), configurationNameFromParameter);
                case PreFrameValidationError.LayerHasNoMaterialAssigned:
                    // The layer number defaults to "1" when no temporary layer info is attached;
                    // otherwise the stored LayerIndexByLayer is shown as is.
                    string layerNum = 1.ToString();
                    if (layerLinkInfo?.TmpLayerInfo != null)
                    layerNum = layerLinkInfo.TmpLayerInfo.LayerIndexByLayer.ToString();
                    return string.Format(Utils.FramingLocalizationUtils.GetString("globalMessageLayerHasNoMaterialAssigned"), layerNum);
                case PreFrameValidationError.Valid:
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The three configuration errors map to the prompt-for-configuration caption and the four
        /// disabled or missing-data errors to the skip caption; anything else, including Valid,
        /// yields an empty string.
        /// </summary>
        public static string GetResolutionString(this PreFrameValidationError validationType)
        {
            switch (validationType)
            {
                case PreFrameValidationError.LayerHasNoConfigurationAssigned:
                case PreFrameValidationError.ConfigurationNoLongerExists:
                case PreFrameValidationError.ConfigurationNameFromParameterIsInvalid:
                    return Utils.FramingLocalizationUtils.GetString("globalCaptionWillPromptToSelectConfigurationResolution");
                case PreFrameValidationError.NoLayerTypeInWallType:
                case PreFrameValidationError.PartFramingIsDisabled:
                case PreFrameValidationError.LayerFramingIsDisabled:
                case PreFrameValidationError.LayerHasNoMaterialAssigned:
                    return Utils.FramingLocalizationUtils.GetString("globalCaptionSkipFrame");
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Every derived list getter returns its backing field after clearing and refilling it, so a
    /// list obtained earlier changes when the property is read again.
    /// </summary>
    public class FrameInfo
    {
        public FrameVectorBase Fv;
        /// <summary>
        /// When true, DL and DR return one zero per pitch instead of computing offsets; HalfPitch
        /// and the vertical half-pitch lists ignore this flag.
        /// </summary>
        public bool DisableDLRCalculation = false;
        /// <summary>
        /// Gates CurrentAndNextPithMakesPerpendiculaAngle; when false that check is always false,
        /// so DL and DR always scale by TCHh.
        /// </summary>
        private bool isRidgeOn = false;

        /// <summary>
        /// Both widths are halved here, so the offset formulas work with half thicknesses; for
        /// example, b = 0.1 gives TCHh = 0.05.
        /// </summary>
        public FrameInfo(double b,double bOfVerticalelementInProfile, bool isRidgeOn)
        {
            TCHh = b / 2.0;
            this.bOfVerticalelementInProfile = bOfVerticalelementInProfile / 2.0;
            this.isRidgeOn = isRidgeOn;
        }

        double l_ML = 0;
        double l_MR = 0;

        double l_ML_Drop = 0;
        double l_MR_Drop = 0;

        /// <summary>
        /// Both defaults, 0.0625, are replaced by the constructor.
        /// </summary>
        private double bOfVerticalelementInProfile = 0.125 / 2;
        public double TCHh = 0.125 / 2;

        XYZ center = XYZ.Zero;

        public XYZ Left = XYZ.Zero;
        public XYZ Right = XYZ.Zero;
        
        private List<Double> l_L = new List<Double>();
        private List<Double> l_R = new List<Double>();

        private List<Double> l_L_Drop = new List<Double>();
        private List<Double> l_R_Drop = new List<Double>();

        private double _sPLM = 2.0;
        private double dGL1 = 2.0;
        private double dGR1 = 2.0;

        private List<double> dL = new List<double>();
        private List<double> dR = new List<double>();

        private List<double> halfPitchForVerticalL = new List<double>();
        private List<double> halfPitchForVerticalR = new List<double>();

        public double SPLM
        {
            get { return _sPLM; }
            set { _sPLM = value; }
        }

        private List<double> pitchL = new List<double>();
        private List<double> pitchR = new List<double>();

        private List<double> pitchLonZplane = new List<double>();
        private List<double> _pitchRonZplane = new List<double>();

        /// <summary>
        /// Angles read by HalfPitchForVerticalL and HalfPitchForVerticalR; DL, DR and HalfPitch
        /// read the Z-plane lists instead.
        /// </summary>
        public List<double> PitchL
        {
            get { return pitchL; }
            set { pitchL = value; }
        }

        public List<double> PitchR
        {
            get { return pitchR; }
            set { pitchR = value; }
        }

        /// <summary>
        /// Returns PitchL[i] for any index before the last and PitchL.Last() otherwise, so indexes
        /// past the end clamp to the final pitch. An empty PitchL throws inside the try and yields
        /// 0.
        /// </summary>
        private double GetAlfa(List<double> PitchL, List<double> PitchR, int i)
        {
            try
            {
                if (i + 1 <= PitchL.Count - 1)
                {
                    return PitchL[i];
                }
                else
                {
                    return PitchL.Last();
                }
            }
            catch
            { }
            return 0;
        }

        /// <summary>
        /// Returns PitchL[i] while i is in range and the last right pitch past the end; for
        /// example, PitchL = [a, b] and PitchR = [c] give a, b, c, c for i = 0..3. An empty
        /// fallback list yields 0.
        /// </summary>
        private double GetAlfa2(List<double> PitchL, List<double> PitchR, int i)
        {
            try
            {
                if (i <= PitchL.Count - 1)
                {
                    return PitchL[i];
                }
                else
                {
                    return PitchR.Last();
                }
            }
            catch
            { }
            return 0;
        }

        /// <summary>
        /// For neighbouring left angles a and n it computes halfWidth / cos((a - n)/2) * sin((a +
        /// n)/2), and the last left angle is paired with the last right angle. With TCHh = 0.05,
        /// left [0.4, 0.2] and right [0.3], i = 0 gives 0.05 / cos 0.1 * sin 0.3 ≈ 0.0149 and i = 1
        /// gives 0.05 / cos(-0.05) * sin 0.25 ≈ 0.0124.
        /// </summary>
        public List<double> DL
        {
            get
            {
                try
                {
                    List<double> ma = pitchLonZplane;
                    List<double> my = PitchRonZplane;
                    // Cleared on every read, so the result has one entry per left angle, and a
                    // list assigned through the setter is overwritten on the next get.
                    dL.Clear();

                    if (DisableDLRCalculation)
                    {
                        ma.ForEach(x => dL.Add(0));
                        return dL;
                    }

                    for (int i = 0; i < ma.Count; i++)
                    {
                        if (i + 1 <= ma.Count - 1)
                        {
                            double v = (TCHh / DoubleUtilities.SafeCos(ma[i] / 2 - ma[i + 1] / 2)) * Math.Sin(ma[i] / 2 + ma[i + 1] / 2);
                            // When the ridge flag is on and either angle is vertical, the vertical
                            // element's half width replaces TCHh.
                            if (CurrentAndNextPithMakesPerpendiculaAngle(ma[i], ma[i + 1]))
                            {
                                v = (bOfVerticalelementInProfile / DoubleUtilities.SafeCos(ma[i] / 2 - ma[i + 1] / 2)) * Math.Sin(ma[i] / 2 + ma[i + 1] / 2);
                            }
                            dL.Add(v);
                        }
                        else if (ma.Count > 0 && my.Count > 0)
                        {
                            double v = (TCHh / DoubleUtilities.SafeCos(ma.Last() / 2 - my.Last() / 2)) * Math.Sin(ma.Last() / 2 + my.Last() / 2);

                            if (CurrentAndNextPithMakesPerpendiculaAngle(ma.Last(), my.Last()))
                            {
                                v = (bOfVerticalelementInProfile / DoubleUtilities.SafeCos(ma.Last() / 2 - my.Last() / 2)) * Math.Sin(ma.Last() / 2 + my.Last() / 2);
                            }

                            dL.Add(v);
                        }
                        else
                        {
                            // Reached only for the last index when there are no right angles,
                            // giving 0 for that joint.
                            dL.Add(0);
                        }
                    }
                }
                catch
                { }
                // If an exception interrupts the loop, the entries computed so far are returned.
                return dL;
            }
            set
            {
                dL = value;
            }
        }

        List<double> _halfPitch = new List<double>();

        /// <summary>
        /// Collects half differences between neighbouring angles: the left Z-plane angles in order,
        /// then the right ones reversed, so the two sides join at their last entries. With left
        /// [0.4, 0.2] and right [0.3, 0.1] the right list becomes [0.1, 0.3] and the result is
        /// [0.1, 0.05, -0.1], that is, left count + right count - 1 entries.
        /// </summary>
        public List<double> HalfPitch
        {
            get
            {
                try
                {
                    List<double> ma = pitchLonZplane;
                    // ToList copies the right angles, so the Reverse below leaves the stored list
                    // in its original order.
                    List<double> my = PitchRonZplane.ToList();
                    my.Reverse();
                    _halfPitch.Clear();
                    for (int i = 0; i < ma.Count; i++)
                    {
                        if (i + 1 <= ma.Count - 1)
                        {
                            _halfPitch.Add(ma[i] / 2 - ma[i + 1] / 2);
                        }
                        else if (my.Count > 0)
                        {                            
                            // Joins the last left angle to the last stored right angle, which is
                            // first after the reversal. With no right angles this joint is
                            // skipped, so the list has one entry fewer than the left angles.
                            _halfPitch.Add(ma.Last() / 2 - my.First() / 2);
                        }
                    }

                    for (int i = 0; i < my.Count; i++)
                    {
                        if (i + 1 <= my.Count - 1)
                        {
                            _halfPitch.Add(my[i] / 2 - my[i + 1] / 2);
                        }
                    }

                }
                catch
                { }
                return _halfPitch;
            }
        }

        /// <summary>
        /// Mirrors DL for the right side: neighbouring right angles are paired, and the last right
        /// angle is paired with the last left angle, giving one entry per right angle.
        /// </summary>
        public List<double> DR
        {
            get
            {
                try
                {
                    List<double> ma = pitchLonZplane;
                    List<double> my = PitchRonZplane;
                    dR.Clear();

                    if (DisableDLRCalculation)
                    {
                        my.ForEach(x => dR.Add(0));
                        return dR;
                    }

                    for (int i = 0; i < my.Count; i++)
                    {
                        if (i + 1 <= my.Count - 1)
                        {
                            double v = (TCHh / DoubleUtilities.SafeCos(my[i] / 2 - my[i + 1] / 2)) * Math.Sin(my[i] / 2 + my[i + 1] / 2);

                            if (CurrentAndNextPithMakesPerpendiculaAngle(my[i], my[i + 1]))
                            {
                                v = (bOfVerticalelementInProfile / DoubleUtilities.SafeCos(my[i] / 2 - my[i + 1] / 2)) * Math.Sin(my[i] / 2 + my[i + 1] / 2);
                            }

                            dR.Add(v);
                        }
                        else if (my.Count > 0 && ma.Count > 0)
                        {
                            double v = (TCHh / DoubleUtilities.SafeCos(my.Last() / 2 - ma.Last() / 2)) * Math.Sin(my.Last() / 2 + ma.Last() / 2);

                            if (CurrentAndNextPithMakesPerpendiculaAngle(my.Last(), ma.Last()))
                            {
                                v = (bOfVerticalelementInProfile / DoubleUtilities.SafeCos(my.Last() / 2 - ma.Last() / 2)) * Math.Sin(my.Last() / 2 + ma.Last() / 2);
                            }
                            dR.Add(v);
                        }
                        else
                        {
                            dR.Add(0);
                        }
                    }
                }
                catch
                { }
                return dR;
            }
            set
            {
                dR = value;
            }
        }

        /// <summary>
        /// Pairs PitchL and PitchR the same way DL pairs the Z-plane lists, but returns only (a -
        /// n)/2 per joint, with no width scaling and no DisableDLRCalculation check. For example,
        /// left [1.0, 0.6] and right [0.2] give [0.2, 0.2].
        /// </summary>
        public List<double> HalfPitchForVerticalL
        {
            get
            {
                try
                {
                    halfPitchForVerticalL.Clear();
                    for (int i = 0; i < PitchL.Count; i++)
                    {
                        if (i + 1 <= PitchL.Count - 1)
                        {
                            double v = (PitchL[i] - PitchL[i + 1]) / 2;
                            halfPitchForVerticalL.Add(v);
                        }
                        else if (PitchL.Count > 0 && PitchR.Count > 0)
                        {
                            double v = (PitchL.Last() - PitchR.Last()) / 2;
                            halfPitchForVerticalL.Add(v);
                        }
                        else
                        {
                            // Reached only for the last left angle when there are no right angles.
                            halfPitchForVerticalL.Add(0);
                        }
                    }
                }
                catch
                { }
                return halfPitchForVerticalL;
            }
            set
            {
                halfPitchForVerticalL = value;
            }
        }

        /// <summary>
        /// Right-side mirror: the last right angle is paired with the last left angle, and 0 is
        /// used when there are no left angles.
        /// </summary>
        public List<double> HalfPitchForVerticalR
        {
            get
            {
                try
                {
                    halfPitchForVerticalR.Clear();
                    for (int i = 0; i < PitchR.Count; i++)
                    {
                        if (i + 1 <= PitchR.Count - 1)
                        {
                            double v = (PitchR[i] - PitchR[i + 1]) / 2;
                            halfPitchForVerticalR.Add(v);
                        }
                        else if (PitchR.Count > 0 && PitchL.Count > 0)
                        {
                            double v = (PitchR.Last() - PitchL.Last()) / 2;
                            halfPitchForVerticalR.Add(v);
                        }
                        else
                        {
                            halfPitchForVerticalR.Add(0);
                        }
                    }
                }
                catch
                { }
                return halfPitchForVerticalR;
            }
            set
            {
                halfPitchForVerticalR = value;
            }
        }

        /// <summary>
        /// Returns true only when isRidgeOn is set and either angle, ignoring sign, is within the
        /// IsDoublesEqual tolerance of π/2 or 3π/2, so -π/2 also counts. Any exception gives false.
        /// </summary>
        private bool CurrentAndNextPithMakesPerpendiculaAngle(double currentPitch, double nextPitch)
        {
            try
            {
                if (isRidgeOn)
                {
                    currentPitch = Math.Abs(currentPitch);
                    nextPitch = Math.Abs(nextPitch);

                    bool b1 =
                       (DoubleUtilities.IsDoublesEqual(currentPitch, Math.PI) ||
                        DoubleUtilities.IsDoublesEqual(currentPitch, 0));

                    bool b2 =
                       (DoubleUtilities.IsDoublesEqual(nextPitch, Math.PI) ||
                        DoubleUtilities.IsDoublesEqual(nextPitch, 0));

                    bool b3 =
                       (DoubleUtilities.IsDoublesEqual(currentPitch, Math.PI / 2) ||
                       DoubleUtilities.IsDoublesEqual(currentPitch, 3 * Math.PI / 2));

                    bool b4 =
                       (DoubleUtilities.IsDoublesEqual(nextPitch, Math.PI / 2) ||
                       DoubleUtilities.IsDoublesEqual(nextPitch, 3 * Math.PI / 2));

                    return b3 || b4;
                }
            }
            catch
            { }
            return false;
        }

        public double DGL1
        {
            get { return dGL1; }
            set { dGL1 = value; }
        }

        public double DGR1
        {
            get { return dGR1; }
            set { dGR1 = value; }
        }

        /// <summary>
        /// Each entry is L_L[i] + DL[i] - DL[i-1], with nothing subtracted for i = 0. With L_L =
        /// [2.0, 3.0] and DL = [0.015, 0.012] this gives [2.015, 2.997].
        /// </summary>
        public List<double> L_L_Drop
        {
            get
            {
                try
                {
                    l_L_Drop.Clear();
                    // DL is read once because each read clears and recomputes it. There must be at
                    // least as many left Z-plane angles as left lengths; otherwise the index error
                    // is swallowed and the entries built so far are returned.
                    List<double> dLcl = DL;
                    for (int i = 0; i < L_L.Count; i++)
                    {
                        double v = L_L[i] + dLcl[i];

                        if (i != 0)
                        {
                            v -= dLcl[i - 1];
                        }
                        l_L_Drop.Add(v);
                    }
                }
                catch
                { }
                return l_L_Drop;
            }
        }

        /// <summary>
        /// Right-side counterpart using L_R and DR with the same formula and the same count
        /// requirement on the right Z-plane angles.
        /// </summary>
        public List<double> L_R_Drop
        {
            get
            {
                try
                {
                    l_R_Drop.Clear();
                    List<double> dRcl = DR;
                    for (int i = 0; i < L_R.Count; i++)
                    {
                        double v = L_R[i] + dRcl[i];
                        if (i != 0)
                        {
                            v -= dRcl[i - 1];
                        }
                        l_R_Drop.Add(v);
                    }
                }
                catch
                { }
                return l_R_Drop;
            }
        }

        public XYZ Center
        {
            get { return center; }
            set { center = value; }
        }

        /// <summary>
        /// Segment lengths read by L_L_Drop; the stored list itself is returned, so changing it
        /// changes later drop results.
        /// </summary>
        public List<double> L_L
        {
            get { return l_L; }
            set { l_L = value; }
        }

        public List<double> L_R
        {
            get { return l_R; }
            set { l_R = value; }
        }

        /// <summary>
        /// Angles read by DL, DR and HalfPitch; assigning a new list takes effect on the next read
        /// of those properties.
        /// </summary>
        public List<double> PitchLonZplane
        {
            get { return pitchLonZplane; }
            set { pitchLonZplane = value; }
        }

        public List<double> PitchRonZplane
        {
            get { return _pitchRonZplane; }
            set { _pitchRonZplane = value; }
        }

        /// <summary>
        /// Checks for π/2 or 3π/2 within the IsDoublesEqual tolerance; unlike the ridge check, it
        /// takes no absolute value and does not depend on isRidgeOn, so -π/2 gives false.
        /// </summary>
        public bool IsPerpendicular(double d)
        {
            return
                        DoubleUtilities.IsDoublesEqual(d, Math.PI / 2.0) ||
                        DoubleUtilities.IsDoublesEqual(d, 3.0 * Math.PI / 2.0);
        }
    }
}
