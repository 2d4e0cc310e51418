/*
 * Applies a rule to a detail element that has just been placed on a host. SetInsertedDetail
 * records the host, face and search line and derives the flip flags from the rule's settings and
 * from the host or connected element. It then transfers parameters onto the detail, optionally
 * joins the detail to the host, and finally writes the location, offset, Start/End and rotation
 * parameters. Detail parameters whose names start with #Host# or #Conn# are copied to the host or
 * connected element, with the mask replaced by a location name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using MideLia.Revit.Extentions.VB;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using MideLia.Revit.InsertExtensions.Model.Base;
using MideLia.Revit.InsertExtensions.Model.Connection;
using MideLia.Revit.UnitUtilities;
using MideLia.ElementUtils;
using Location = MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace MideLia.Revit.InsertExtensions.Insertion
{
    /// <summary>
    /// T is the geometric type used for both the planned layout position and the actual insertion
    /// position.
    /// </summary>
    public abstract class DetailInsertion<T> : DetailInsertion
    {
        public abstract DetailInsertion<T> GetCopy();

        public DetailInsertion(T layoutItem) {
            LayoutLocation = layoutItem;
            _hasBeenFlipped = false;
        }

        public T InsertLocation { get; protected set; }

        public T LayoutLocation { get; protected set; }

        public virtual void SetInsertedDetail(Element detail, ElementHost host, SDRule rule, T insertionLocation,
                                              Face face, Line faceSearchingLine, Element connectedElement,
                                              Location? locationDeterminedFromSearchDirection,
                                              DetailsHostEndPointConnectionData hostConnectionData = null)
        {
            var detailsSettings = rule.DetailSettings;
            try {
                // True when the search line runs opposite to the host's height curve. If this
                // comparison throws, the previous value is kept.
                _isBottomFace = (-host.HeightCurve.Direction).IsAlmostEqualTo(faceSearchingLine.Direction);
            }
            catch { }
            _hostCategory = host.Element.Category.Id.IntegerValue;
            HostElementId = host.Element.Id;
            InsertLocation = insertionLocation;
            Detail = detail;
            Face = face;
            FaceSearchingLine = faceSearchingLine;
            CanCutHost = InstanceVoidCutUtils.IsVoidInstanceCuttingElement(detail);
            // Makes GetFlipWorkPlaneValue skip its geometric check when the connection direction
            // is already known or the rule is a side or height rule.
            WorkPlaneIsAlreadyInCorrectPossition = hostConnectionData?.DirectionFromIntersectionToConnectedElement != null || rule.IsSideRule() || rule.IsHeightRule();
            // For own nested connections the connected element's flip state decides; otherwise the
            // host's flip state decides.
            if (connectedElement != null && rule.ConnTypeSettings.ConnectionType.IsOwnNestedConnection()) {
                HasToFlipByProject = detailsSettings.FlipByProject && (FacingUtils.IsFacingFliped(connectedElement) || FacingUtils.IsHandFliped(connectedElement));
            } else {
                HasToFlipByProject = detailsSettings.FlipByProject && (host.IsFacingFlipped() || host.IsHandFlipped());
            }
            HasToFlipFace = detailsSettings.FlipFacing;
            HasToFlipHand = detailsSettings.FlipHand;
            // With FlipByProject, the facing and hand flips copy the source element's state and
            // replace the FlipFacing and FlipHand settings. For example, a host flipped in hand
            // only gives HasToFlipFace false and HasToFlipHand true.
            if (detailsSettings.FlipByProject) {
                if (connectedElement != null && rule.ConnTypeSettings.ConnectionType.IsOwnNestedConnection()) {
                    HasToFlipFace = FacingUtils.IsFacingFliped(connectedElement);
                    HasToFlipHand = FacingUtils.IsHandFliped(connectedElement);
                } else {
                    HasToFlipFace = host.IsFacingFlipped();
                    HasToFlipHand = host.IsHandFlipped();
                }
            }
            HasToFlipWorkPlane = detailsSettings.FlipWorkPlane;
            _isFacesInsideHost = host.IsFacesInsideHost;
            // Host parameters are transferred before the connected element's parameters, and the
            // location parameters are written last, after the optional join.
            ChangeParameters(host.Element, rule, detail);
            if (connectedElement != null) {
                connectedElement.CopyParametersFromConnectToElement(detail);
            }
            if (rule.DetailSettings.JoinGeometry) {
                JoinToHost(host);
            }
            SetParatemeters(detail, rule, locationDeterminedFromSearchDirection, hostConnectionData, host.Element, connectedElement);
        }

        private void SetParatemeters(Element detailElement, SDRule rule, Location? locationDeterminedFromSearchDirection, DetailsHostEndPointConnectionData hostConnectionData, Element host, Element connectedElement)
        {
            FamilyInstance detail = detailElement as FamilyInstance;
            // Nothing is written when the detail is not a FamilyInstance or when no rule is given.
            if (detail == null || rule == null) { return; }
            detail.Document.RegenerateDocument();


            var xaxisLocation = rule.XAxis.Location;
            // A double-sided X-axis location is replaced by the side found from the search
            // direction, when one was supplied.
            if (rule.XAxis.Location.IsDoubleSidedLocation() && locationDeterminedFromSearchDirection.HasValue) { 
                xaxisLocation = locationDeterminedFromSearchDirection.Value;
            }
            // Every other location flag is cleared before the chosen one is set true. The
            // exception is the Start/End line locations, which the Start and End parameters will
            // cover.
            SetOtherLocationsFalse(detail, rule, xaxisLocation, hostConnectionData);
            detail.SetParameterValue(xaxisLocation.ToString(), true);
            detail.SetParameterValue("Start Offset", rule.XAxis.StartOffset);
            detail.SetParameterValue("End Offset", rule.XAxis.EndOffset);
            if (hostConnectionData != null) {
                // An index of 0 means the start end and 1 means the end; -1 writes neither Start
                // nor End.
                if (hostConnectionData.ConnectedEndIndexForWritingStartEnd == 0) {
                    detail.SetParameterValue("Start", true);
                    detail.SetParameterValue("End", false);
                    CopyParametersFromDetailToHost(detail, host, "Start");
                    CopyParametersFromDetailToConnectedElement(detail, connectedElement, "Start");
                }
                else if (hostConnectionData.ConnectedEndIndexForWritingStartEnd == 1) {
                    detail.SetParameterValue("Start", false);
                    detail.SetParameterValue("End", true);
                    CopyParametersFromDetailToHost(detail, host, "End");
                    CopyParametersFromDetailToConnectedElement(detail, connectedElement, "End");
                }

                // This check runs second, so it decides Start/End when both indices are set. For
                // example, index 0 above and 1 here leaves Start false and End true, and masked
                // parameters are copied under both the Start and End names.
                if (hostConnectionData.OtherConnectedElementEndIndex == 0) {
                    detail.SetParameterValue("Start", true);
                    detail.SetParameterValue("End", false);
                    CopyParametersFromDetailToHost(detail, host, "Start");
                    CopyParametersFromDetailToConnectedElement(detail, connectedElement, "Start");
                }
                else if (hostConnectionData.OtherConnectedElementEndIndex == 1) {
                    detail.SetParameterValue("Start", false);
                    detail.SetParameterValue("End", true);
                    CopyParametersFromDetailToHost(detail, host, "End");
                    CopyParametersFromDetailToConnectedElement(detail, connectedElement, "End");
                }
            }
            // Masked parameters are copied once more under the X-axis location name, whatever the
            // connection data holds.
            CopyParametersFromDetailToHost(detail, host, xaxisLocation.ToString());
            CopyParametersFromDetailToConnectedElement(detail, connectedElement, xaxisLocation.ToString());
            // The rule stores rotation in degrees and the Rotate parameter receives radians. For
            // example, 90 becomes about 1.5708.
            detail.SetParameterValue("Rotate", rule.XAxis.StartLayoutRotate.DegreesToRadians());
        }

        void CopyParametersFromDetailToHost(FamilyInstance detail, Element host, string locationString) {
            try{
                // Type parameters come before instance parameters, so an instance parameter with
                // the same masked name is written last. Any failure is ignored.
                CopyParametersWihtReplaceMask(detail.Symbol.GetOrderedParameters().Concat(detail.GetOrderedParameters()), host, "#Host#", locationString);
            }
            catch{}
        }
        
        void CopyParametersFromDetailToConnectedElement(FamilyInstance detail, Element connectedElement, string locationString) {
            try{
                CopyParametersWihtReplaceMask(detail.Symbol.GetOrderedParameters().Concat(detail.GetOrderedParameters()), connectedElement, "#Conn#", locationString);
            }
            catch{}
        }

        private void CopyParametersWihtReplaceMask(IEnumerable<Parameter> detailParameters, Element otherElement, string mask, string locationString) {
            try{
                // Example: with mask #Host# and location Start, a detail parameter named
                // #Host#Width is written to the host's StartWidth. An exception on any parameter
                // stops the remaining ones.
                foreach (var p in detailParameters.Where(p => p.Definition.Name.StartsWith(mask))) {
                    string paramName = p.Definition.Name.Replace(mask, locationString);
                    otherElement.SetParameterValue(paramName, p.GetParameterValue());
                }
            }
            catch{}
        }

        private static void SetOtherLocationsFalse(FamilyInstance detail, SDRule rule, Location location, DetailsHostEndPointConnectionData hostConnectionData)
        {
            foreach (var otherLocations in (Location[])Enum.GetValues(typeof(Location))) {
                if (otherLocations != location) {
                    // The Start_End and End_Start line locations are left untouched when the
                    // connection data will set them through Start and End.
                    if (hostConnectionData?.IsStartEndGonnaBeWrittenElsware(otherLocations) != true) {
                        detail.SetParameterValue(otherLocations.ToString(), false);
                    }
                }
            }
        }

        public void SetLayoutLocation(T layoutLocation)
        {
            // Once InsertLocation is recorded, the layout location can no longer change.
            if (InsertLocation != null) { throw new Exception("Cannot set layout location if detail was inserted"); }
            LayoutLocation = layoutLocation;
        }

        public static void ChangeParameters(Element host, SDRule rule, Element detail)
        {
            // The changer is built from an empty table. When it reports no parameter names, only
            // construction-group parameters are transferred, minus the exclusions; otherwise the
            // overload without exclusions is used.
            var changer = new ParameterChanger(new DataTable());
            IEnumerable<string> excludeParametersToChange = GetParameterToExclude(host, rule);
            List<string> parameterChangersParameterName = changer.GetParametersNames();
            if (parameterChangersParameterName == null || parameterChangersParameterName.Count == 0) {
                changer.Change(host, detail, BuiltInParameterGroup.PG_CONSTRUCTION, excludeParametersToChange, false);
            }
            else {
                changer.Change(host, detail, false);
            }
        }

        /// <summary>
        /// Names are produced lazily. DetailCategory is yielded twice for a foundation host
        /// combined with a depth, height or side rule.
        /// </summary>
        private static IEnumerable<string> GetParameterToExclude(Element host, SDRule rule)
        {
            yield return "TargetSideOffset";
            yield return "General_Elev - Top";
            if (rule.IsDepthRule() || rule.IsHeightRule() || rule.IsSideRule()) {
                yield return "DetailCategory";
            }

            if (host.Category.IsFoundation()) {
                yield return "DetailFoundationHostCategory";
                yield return "DetailFoundationCategory";
                yield return "DetailCategory";
                yield return "TypeMark";
            }
        }

        protected void JoinToHost(ElementHost host)
        {
            try {
                // Only Revit's ArgumentException is swallowed here; any other exception reaches
                // the caller.
                JoinGeometryUtils.JoinGeometry(host.Element.Document, host.Element, Detail);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException) { }
        }

        protected void CutHost(ElementHost host, Element detail, SDRule rule)
        {
            // Cutting needs three things: the host can be cut, the detail was found able to cut in
            // SetInsertedDetail, and the rule asks for cutting. Any failure is ignored.
            if (host.CanBeCut && CanCutHost && rule.DetailSettings.CutGeometry) {
                try {
                    InstanceVoidCutUtils.AddInstanceVoidCut(host.Element.Document, host.Element, detail);
                }
                catch { }
            }
        }
    }
}
