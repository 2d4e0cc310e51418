/*
 * Handles details laid out along a line. After the shared setup it tries to cut the host with the
 * detail. It can also produce a copy that keeps most of the insertion and flip state.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using MideLia.Revit.InsertExtensions.Model.Base;
using Location = MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace MideLia.Revit.InsertExtensions.Insertion
{
    public class LineDetailInsertion : DetailInsertion<Line>
    {
        public LineDetailInsertion(Line layoutLine) : base(layoutLine) { }
        
        public override void SetInsertedDetail(Element detail, ElementHost host, SDRule rule, Line insertionLine,
            Face face, Line faceSearchingLine, Element connectedElement, Location? locationDeterminedFromSearchDirection,
            DetailsHostEndPointConnectionData hostConnectionData = null)
        {
            base.SetInsertedDetail(detail, host, rule, insertionLine, face, faceSearchingLine, connectedElement, locationDeterminedFromSearchDirection, hostConnectionData);
            // Cutting comes after the base setup because CanCutHost is computed there.
            CutHost(host, detail, rule);
        }
        public override DetailInsertion<Line> GetCopy()
        {
            // The copy shares the same Detail, Face and line objects. HostElementId,
            // WorkPlaneIsAlreadyInCorrectPossition, _isBottomFace and _hostCategory are not
            // carried over and keep their default values.
            return new LineDetailInsertion(LayoutLocation) {
                Detail = Detail,
                FaceSearchingLine = FaceSearchingLine,
                InsertLocation = InsertLocation,
                Face = Face,
                CanCutHost = CanCutHost,
                HasToFlipWorkPlane = HasToFlipWorkPlane,
                HasToFlipByProject = HasToFlipByProject,
                HasToFlipFace = HasToFlipFace,
                HasToFlipHand = HasToFlipHand,
                _hasBeenFlipped = _hasBeenFlipped,
                _isFacesInsideHost = _isFacesInsideHost
            };
        }
    }
}
