/*
 * Holds the state of one inserted detail element and decides how to flip it relative to the face
 * it was placed on. Subclasses fill the properties and protected fields when the detail is
 * inserted. FlipDetailIfNeeded then sets the work plane flag and applies the facing and hand
 * flips. The work plane value starts from the instance's current flag, is inverted when the
 * facing-by-hand cross product matches the search ray direction, and is inverted again for
 * HasToFlipWorkPlane.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using MideLia.ElementUtils;

namespace MideLia.Revit.InsertExtensions.Insertion
{
    public abstract class DetailInsertion
    {
        public Element Detail { get; protected set; }

        /// <summary>
        /// Casts Detail once and keeps the result. When Detail is not a FamilyInstance the cached
        /// value stays null and the cast is repeated on each access.
        /// </summary>
        public FamilyInstance DetailAsFamilyInstance
        {
            get
            {
                if (_detailAsFamilyInstance == null) {
                    _detailAsFamilyInstance = Detail as FamilyInstance;
                }
                return _detailAsFamilyInstance;
            }
        }

        public Face Face { get; protected set; }

        public Line FaceSearchingLine { get; protected set; }

        public bool HasToFlipWorkPlane { get; protected set; }

        public bool HasToFlipFace { get; protected set; }

        public bool HasToFlipHand { get; protected set; }

        public bool HasToFlipByProject { get; protected set; }

        public bool CanCutHost { get; protected set; }

        public ElementId HostElementId { get; protected set; }

        protected bool _hasBeenFlipped;

        protected bool _isFacesInsideHost;

        protected bool _isBottomFace;

        protected int _hostCategory;
        private FamilyInstance _detailAsFamilyInstance;

        public bool WorkPlaneIsAlreadyInCorrectPossition { get; protected set; }

        public void FlipDetailIfNeeded()
        {
            // Guards against a second pass, since flipFacing and flipHand toggle the instance and
            // a repeat call would undo them.
            if (_hasBeenFlipped) { return; }
            FlipWorkPlane();
            FlipDetail();
        }

        private void FlipWorkPlane()
        {
            try {
                if (DetailAsFamilyInstance?.CanFlipWorkPlane == true) {
                    bool flipWorkPlaneValue = GetFlipWorkPlaneValue(DetailAsFamilyInstance, FaceSearchingLine);
                    // The detail setting inverts whatever the geometric check chose, so a rule can
                    // force the opposite side.
                    if (HasToFlipWorkPlane && DetailAsFamilyInstance.CanFlipWorkPlane) {
                        flipWorkPlaneValue = !flipWorkPlaneValue;
                    }
                    DetailAsFamilyInstance.IsWorkPlaneFlipped = flipWorkPlaneValue;
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the instance's current IsWorkPlaneFlipped flag unchanged when the work plane is
        /// already known to be correct. Returns false if reading the orientations throws.
        /// </summary>
        public bool GetFlipWorkPlaneValue(FamilyInstance detail, Line faceSearchingLine)
        {
            try {

                var handOrFaceCross = detail.FacingOrientation.CrossProduct(detail.HandOrientation);
                var rayBackDirection = _isFacesInsideHost ? -faceSearchingLine.Direction : faceSearchingLine.Direction;
                
                bool flipWorkPlaneValue = detail.IsWorkPlaneFlipped;
                if (!WorkPlaneIsAlreadyInCorrectPossition) {
                    try {
                        // Example: facing (0,1,0) crossed with hand (1,0,0) gives (0,0,-1). A
                        // downward search line on an outside face matches that, so the flag is
                        // inverted. For inside faces the ray is reversed first.
                        if (handOrFaceCross.IsAlmostEqualTo(rayBackDirection) && detail.CanFlipWorkPlane) {
                            flipWorkPlaneValue = !flipWorkPlaneValue;
                            // For a bottom face on a Generic Model host this second inversion
                            // cancels the first and leaves the flag as it was.
                            if (_isBottomFace && _hostCategory == (int)BuiltInCategory.OST_GenericModel) {
                                flipWorkPlaneValue = !flipWorkPlaneValue;
                            }
                        }
                    }
                    catch {
                        flipWorkPlaneValue = !flipWorkPlaneValue;
                    }
                }
           
                return flipWorkPlaneValue;
            }
            catch { }
            return false;
        }

        private void FlipDetail()
        {
            if (DetailAsFamilyInstance != null) {
                if (HasToFlipFace && DetailAsFamilyInstance.CanFlipFacing) {
                    DetailAsFamilyInstance.flipFacing();
                }
                if (HasToFlipHand && DetailAsFamilyInstance.CanFlipHand) {
                    DetailAsFamilyInstance.flipHand();
                }
                // Marked as flipped only when the detail is a FamilyInstance, so a detail that is
                // not an instance is attempted again on each call.
                _hasBeenFlipped = true;
            }
        }
    }
}
