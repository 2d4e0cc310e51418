/*
 * TotalFrame holds the pieces a wall frame is built from: side segments, vertical segment groups,
 * and left and right top and bottom profile segment groups. It also manages the T joins, openings,
 * additional elements and default settings that go with them. The profile model getters wrap these
 * groups, plus the cover and pad groups, into TopProfileModel and BottomProfileModel objects.
 * UpdateBofTypes walks every collection and calls RefreshB(doc) on each curve or manager.
 * PersistOn and DeleteFrameFrom store or remove the frame's entry in Revit extensible storage on
 * the host's DirectFrameHost, keyed by the main layer. The stud lookups map a stud uid back to the
 * side segment, T join or additional element whose FramingBeamsMngr owns it.
 */
using MideLia.BimCore.AcVariables;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Config = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Peristance;
using MideLia.Revit.FramingExtensions4D.Classes.Peristance.Frame;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.FramingJoins;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {

        //SEGMENTS
       
        /// <summary>
        /// Lista segmentów bocznych które składają się na ramę
        /// </summary>
        public List<EndFrameSegment> SideSegments { get; set; }
      
        /// <summary>
        /// Lista segmentów pionowych które składają się na ramę (slupki)
        /// </summary>
        public List<VerticalFrameSegmentGroup> VerticalSegmentGroups { get; set; }
        
        /// <summary>
        /// Grupa (lista) segmentów która składa się na wierzchnią górną listwę ramy
        /// </summary>
        public LeftProfileSegmentGroup<TopProfileSegment> TopLeftProfileSegmentGroup { get; set; }
       
        /// <summary>
        /// Grupa (lista) segmentów która składa się na wierzchnią górną listwę ramy
        /// </summary>
        public RightProfileSegmentGroup<TopProfileSegment> TopRightProfileSegmentGroup { get; set; }
     
        /// <summary>
        /// Grupa (lista) segmentów która składa się na wierzchnią dolną listwę ramy
        /// </summary>
        public LeftProfileSegmentGroup<BottomProfileSegment> BottomLeftProfileSegmentGroup { get; set; }
       
        /// <summary>
        /// Grupa (lista) segmentów która składa się na wierzchnią dolną listwę ramy
        /// </summary>
        public RightProfileSegmentGroup<BottomProfileSegment> BottomRightProfileSegmentGroup { get; set; }

        /// <summary>
        /// Shared wall-wide settings. Both bottom profile model getters read FrameV from it, and
        /// SetDefault replaces it with the result of CommonFrameInfo.ApplyDefaults.
        /// </summary>
        public CommonFrameInfo CommonWallFrameInfo { get; set; }

        /// <summary>
        /// Stays null until AddTJoin creates it along with its TJoins list. The lookups and the
        /// refresh pass check it for null before use.
        /// </summary>
        public TJoinManager TJoinsManger { get; set; }

        /// <summary>
        /// Reading this property when the backing field is null stores a new, empty
        /// DefaultFrameInfo. After that, GetDefaultFrameInfo no longer loads the configured
        /// defaults, so which of the two is called first decides what the frame ends up with.
        /// </summary>
        public DefaultFrameInfo DefaultFrameInfo
        {
            get { if (_defaultFrameInfo == null) _defaultFrameInfo = new DefaultFrameInfo(); return _defaultFrameInfo; }
            set { _defaultFrameInfo = value; }
        }

        /// <summary>
        /// Wraps the frame's own bottom plate groups and BottomProfileNodes, as they are, into a
        /// model and sets the model's Fv from CommonWallFrameInfo. CommonWallFrameInfo must be set,
        /// or the call throws. Unlike the cover and pad getters, null groups are passed through as
        /// null.
        /// </summary>
        public BottomProfileModel GetCurrentBottomPlatesBottomProfileModel()
        {
            var model = new BottomProfileModel();
            model.MathModel.Fv = this.CommonWallFrameInfo.FrameV;
            model.LeftSegmentGroup = this.BottomLeftProfileSegmentGroup;
            model.RightSegmentGroup = this.BottomRightProfileSegmentGroup;
            model.ProfileNodes = this.BottomProfileNodes;
            return model;
        }
        /// <summary>
        /// Same wrapping as the bottom plate model, but for the top plate groups and
        /// TopProfileNodes. No Fv is set here.
        /// </summary>
        public TopProfileModel GetCurrentTopPlatesProfileModel()
        {
            var model = new TopProfileModel();
            model.LeftSegmentGroup = this.TopLeftProfileSegmentGroup;
            model.RightSegmentGroup = this.TopRightProfileSegmentGroup;
            model.ProfileNodes = this.TopProfileNodes;
            return model;
        }

        /// <summary>
        /// Always returns non-null left and right groups: empty ones replace any group that is
        /// missing, whether because TopCover is null or because one of its groups is. ProfileNodes
        /// is left unset on this model.
        /// </summary>
        public TopProfileModel GetCurrentTopCoverProfileModel()
        {
            var model = new TopProfileModel();
            if(this.TopCover != null)
            {
                model.LeftSegmentGroup = this.TopCover.LeftSegmentGroup;
                model.RightSegmentGroup = this.TopCover.RightSegmentGroup;
            }
            if (model.LeftSegmentGroup == null) model.LeftSegmentGroup = new LeftProfileSegmentGroup<TopProfileSegment>();
            if (model.RightSegmentGroup == null) model.RightSegmentGroup = new RightProfileSegmentGroup<TopProfileSegment>();
            return model;
        }

        /// <summary>
        /// Pad counterpart of the cover getter. It sets Fv from CommonWallFrameInfo, which must
        /// therefore be set, and replaces a missing pad or missing pad group with an empty group.
        /// </summary>
        public BottomProfileModel GetCurrentBottomPadProfileModel()
        {
            var model = new BottomProfileModel();
            model.MathModel.Fv = this.CommonWallFrameInfo.FrameV;
            if (this.BottomPad != null)
            {
                model.LeftSegmentGroup = this.BottomPad.LeftSegmentGroup; 
                model.RightSegmentGroup = this.BottomPad.RightSegmentGroup;
            }
            if (model.LeftSegmentGroup == null) model.LeftSegmentGroup = new LeftProfileSegmentGroup<BottomProfileSegment>();
            if (model.RightSegmentGroup == null) model.RightSegmentGroup = new RightProfileSegmentGroup<BottomProfileSegment>();
            return model;
        }
        /// <summary>
        /// Loads the current configuration only when the backing field is still null, then returns
        /// it through the property. A value already set through the property or by SetDefault is
        /// kept as it is.
        /// </summary>
        public DefaultFrameInfo GetDefaultFrameInfo()
        {
            if (_defaultFrameInfo == null) _defaultFrameInfo = Config.DefaultConfigurationName.GetCurrentConfig();
            return this.DefaultFrameInfo; 
        }

        /// <summary>
        /// Returns 0 when LayerInfo, its MainLayer or that layer's Layer is missing, so callers
        /// cannot tell a missing layer from a zero width.
        /// </summary>
        public double GetCurrentLayerWidth()
        {
            if (this.LayerInfo?.MainLayer?.Layer != null) return this.LayerInfo.MainLayer.Layer.Width;
            return 0;
        }

        /// <summary>
        /// Gathers the king and trimmer segment tuples of every opening into one list.
        /// takeJoinedMiddleTrimmer is passed only to the trimmer query. Any exception ends the
        /// gathering silently, so the list may hold only the openings handled before the failure,
        /// or nothing at all.
        /// </summary>
        public List<Tuple<VerticalFrameSegment, string, string>> GetAllOpeningVerticalSegmentsWithOpeningUid(bool takeJoinedMiddleTrimmer = true)
        {
            var tuples = new List<Tuple<VerticalFrameSegment, string, string>>();
            try
            {
                if (this.HasFrameOpenings())
                {
                    foreach (var openings in this.FrameOpenings)
                    {
                        var kingSegements = openings.GetAllKingSegmentsWithOpeningUid();
                        var tirmmerSegments = openings.GetAllTrimmerSegmentsWithOpeningUid(takeJoinedMiddleTrimmer);

                        // Both king and trimmer segments get the king tag, and this writes into
                        // the segment objects themselves, so the tag is still set after the method
                        // returns.
                        kingSegements.ForEach(x => x.Item1.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG);
                        tirmmerSegments.ForEach(x => x.Item1.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG);


                        tuples.AddRange(kingSegements);
                        tuples.AddRange(tirmmerSegments);
                    }
                }
            }
            catch { }

            return tuples;
        }

        /// <summary>
        /// FrameOpenings must not be null here, since nothing guards it; HasFrameOpenings can be
        /// checked first. Each opening is split with the argument false, and the results are
        /// flattened into one list.
        /// </summary>
        public List<FrameOpening> GetSingleFrameOpenings()
        {
            return this.FrameOpenings.SelectMany(x => x.GetSingleFrameOpenings(false)).ToList();
        }
        public bool HasFrameOpenings()
        {
            if (this.FrameOpenings != null && this.FrameOpenings.Count > 0) return true;
            return false;
        }
        

        /// <summary>
        /// Does nothing when element is null. With updateBofTypes set, every curve is refreshed
        /// against the element's document before saving. The local LayerInfo is the storage key
        /// built from the document and mainLayer; it hides the LayerInfo property of the same name.
        /// Storing itself is handed to FramesToLayersAndPanelsPersistance, which writes onto
        /// DirectFrameHost.
        /// </summary>
        public void PersistOn(FramingHost element, CompoundStructureLayerInfo mainLayer, bool updateBofTypes = false)
        {
            if (element != null)
            {
                if (updateBofTypes) this.UpdateBofTypes(element.Document);

                var LayerInfo = new HostObjectLayerForConfig(element.Document, mainLayer);

                var persistanceVerticalSnappings = new Classes.Peristance.Frame.FramesToLayersAndPanelsPersistance();
                persistanceVerticalSnappings.PersistOn(this, element.DirectFrameHost, LayerInfo);
            }
        }

        /// <summary>
        /// Calls RefreshB(doc) on every profile curve and manager the frame holds. Most groups sit
        /// in their own try block, so one failing group, or a null owner such as TopCover or
        /// BottomPad, skips only that group and the refresh goes on with the next.
        /// </summary>
        public void UpdateBofTypes(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                try
                {
                    if (this.TopLeftProfileSegmentGroup != null) TopLeftProfileSegmentGroup.Segments.ForEach(x => x.ProfileCurve.RefreshB(doc));
                    if (this.TopRightProfileSegmentGroup != null) TopRightProfileSegmentGroup.Segments.ForEach(x => x.ProfileCurve.RefreshB(doc));
                }
                catch { }
                try
                {
                    if (this.BottomRightProfileSegmentGroup != null) BottomRightProfileSegmentGroup.Segments.ForEach(x => x.ProfileCurve.RefreshB(doc));
                    if (this.BottomLeftProfileSegmentGroup != null) BottomLeftProfileSegmentGroup.Segments.ForEach(x => x.ProfileCurve.RefreshB(doc));
                }
                catch { }
                try
                {
                    // TopCover is dereferenced without a null check; when it is null the exception
                    // is caught here and only the cover groups are skipped.
                    if (this.TopCover.RightSegmentGroup != null) TopCover.RightSegmentGroup.Segments.ForEach(x => x.ProfileCurve.RefreshB(doc));
                    if (this.TopCover.LeftSegmentGroup != null) TopCover.LeftSegmentGroup.Segments.ForEach(x => x.ProfileCurve.RefreshB(doc));
                }
                catch { }

                try
                {
                    if (this.BottomPad.RightSegmentGroup != null) BottomPad.RightSegmentGroup.Segments.ForEach(x => x.ProfileCurve.RefreshB(doc));
                    if (this.BottomPad.LeftSegmentGroup != null) BottomPad.LeftSegmentGroup.Segments.ForEach(x => x.ProfileCurve.RefreshB(doc));
                    
                    // This nested block is reached only after both pad groups have been refreshed.
                    // A null BottomPad therefore also skips the uncut pad segments, because they
                    // sit inside the same outer try.
                    try
                    {
                        var uncutSegements = this.GetBottomPadUnCutSegments();
                        foreach(var bpucs in uncutSegements)
                        {
                            if(bpucs != null && bpucs.ProfileCurve!=null)bpucs.ProfileCurve.RefreshB(doc);
                        }
                    }
                    catch { }
                }

                catch { }

                // Uncut bottom plate segments are refreshed separately from the plate groups
                // above. Null segments and segments without a curve are skipped.
                try
                {
                    var uncutSegements = this.GetBottomPlateUnCutSegments();
                    foreach (var bpucs in uncutSegements)
                    {
                        if (bpucs != null && bpucs.ProfileCurve != null) bpucs.ProfileCurve.RefreshB(doc);
                    }
                }
                catch { }


                if (this.SideSegments != null)
                {
                    try
                    {
                        foreach (var side in this.SideSegments)
                        {
                            // Unlike the uncut segments, side segments are not checked for a null
                            // curve. The first failure ends the loop, and side segments after it
                            // are not refreshed.
                            side.ProfileCurve.RefreshB(doc);
                        }
                    }
                    catch { }
                }

                try
                {
                    if (this.VerticalSegmentGroups != null)
                    {
                        foreach (var group in this.VerticalSegmentGroups)
                        {
                            group.Segments.ForEach(x => x.ProfileCurve.RefreshB(doc));
                        }
                    }
                }
                catch { }


                //OPENINGS
                try
                {
                    if (this.HasFrameOpenings())
                    {
                        foreach (var Opening in this.FrameOpenings)
                        {
                            Opening.RefreshB(doc);
                        }
                    }
                }
                catch { }


                //T JOINS
                try
                {
                    if (this.TJoinsManger != null)
                    {
                        this.TJoinsManger.RefreshB(doc);
                    }
                }
                catch { }
               
                //Profiles
                try
                {
                    // Only the Ridge curve of each profile node is refreshed. Nodes with no ridge,
                    // or a ridge with no curve, are skipped.
                    if (this.TopProfileNodes != null)
                    {
                        foreach (var profile in this.TopProfileNodes)
                        {
                            if (profile != null && profile.Ridge != null && profile.Ridge.ProfileCurve != null) profile.Ridge.ProfileCurve.RefreshB(doc);
                        }
                    }
                }
                catch { }
                try
                {
                    if (this.BottomProfileNodes != null)
                    {
                        foreach (var profile in this.BottomProfileNodes)
                        {
                            if (profile != null && profile.Ridge != null && profile.Ridge.ProfileCurve != null) profile.Ridge.ProfileCurve.RefreshB(doc);
                        }
                    }
                }
                catch { }

                // The call sits outside any inner try, as do the bracing, hole and details
                // managers after it. An exception in any of these ends the whole refresh at the
                // outer catch, so the managers after it are not refreshed. Null entries in the
                // returned list are skipped.
                this.GetNoggingManagers(true, true, true, false).ForEach(nm => { if (nm != null) nm.RefreshB(doc); });

                if (this.BracingManager != null) this.BracingManager.RefreshB(doc);
                if (this.BracingGroupManager != null) this.BracingGroupManager.RefreshB(doc);

                // Each of the four kinds of additional element has its own try block. Elements
                // whose CreatedSegment or ProfileCurve is null are passed over by the
                // null-conditional calls.
                if (AdditionalElementsManager != null)
                {
                    try
                    {
                        if (this.AdditionalElementsManager?.Vertical != null)
                        {
                            foreach (var add in this.AdditionalElementsManager.Vertical)
                            {
                                add.CreatedSegment?.ProfileCurve?.RefreshB(doc);
                            }
                        }
                    }
                    catch { }
                    
                    try
                    {
                        if (this.AdditionalElementsManager?.VerticalSupportStuds != null)
                        {
                            foreach (var add in this.AdditionalElementsManager.VerticalSupportStuds)
                            {
                                add.CreatedSegment?.ProfileCurve?.RefreshB(doc);
                            }
                        }
                    }
                    catch { }
                    
                    try
                    {
                        // The test is on the Horizontal property, but the loop walks
                        // GetAllHorizontal().
                        if(this.AdditionalElementsManager?.Horizontal!=null)
                        {
                            foreach (var add in this.AdditionalElementsManager.GetAllHorizontal())
                            {
                                add.CreatedSegment?.ProfileCurve?.RefreshB(doc);
                            }
                        }
                    }
                    catch { }
                    
                    try
                    {
                        if (this.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks != null)
                        {
                            foreach (var add in this.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks)
                            {
                                add.CreatedSegment?.ProfileCurve?.RefreshB(doc);
                            }
                        }
                    }
                    catch { }
                }


                if (this.VerticalHoleManager != null) this.VerticalHoleManager.RefreshB(doc);
                if (this.DetailsOnHorizontalManager != null) this.DetailsOnHorizontalManager.RefreshB(doc);
                if (this.DetailsOnStudsJoistsManager != null) this.DetailsOnStudsJoistsManager.RefreshB(doc);


            }
            catch
            { }
        }

        /// <summary>
        /// Removes this frame's layer entry from the string map kept on DirectFrameHost, then
        /// deletes the framing elements. When the layer key cannot be built, for example because
        /// LayerInfo is missing, the whole stored entity is deleted instead. Every failure is
        /// swallowed. Changing the entity and deleting elements both modify the Revit document, so
        /// this must run inside an open transaction.
        /// </summary>
        public void DeleteFrameFrom(FramingHost element)
        {
            try
            {
               HostObjectLayerForConfig layerHostObjectUid = null;
               try
               {
                   // Builds the same layer key that PersistOn stores under, so the right entry is
                   // removed.
                   layerHostObjectUid = new HostObjectLayerForConfig(element.Document, this.LayerInfo.MainLayer);
                }
               catch{}


                var schema = Peristance.WallFrameDataPerisistance.GetOrCreateSchema();
                if (schema != null)
                {
                    Autodesk.Revit.DB.ExtensibleStorage.Entity entity = new Autodesk.Revit.DB.ExtensibleStorage.Entity(schema);
                    Autodesk.Revit.DB.ExtensibleStorage.Entity storedOnRootWallEntities = element.DirectFrameHost.GetEntity(schema);

                    IDictionary<string, string> dict = new Dictionary<string, string>();
                    var field = schema.GetField(Peristance.WallFrameDataPerisistance.FieldName);
                    // When the host has no valid entity yet, the new empty entity and empty
                    // dictionary are kept, and the edits below are made on an empty map.
                    if (storedOnRootWallEntities.IsValid())
                    {
                        entity = storedOnRootWallEntities;
                        dict = entity.Get<IDictionary<string, string>>(field);
                    }

                    if(layerHostObjectUid != null)
                    {
                        // The layer's entry is removed from the parsed layers-to-frames info and
                        // deleted from the raw map. The reduced info is then written back before
                        // the map is saved into the entity.
                        var layersFramesInfo = dict.GetLayerFramesInfo();
                        layersFramesInfo.Remove(layerHostObjectUid);



                        TotalFrameUtils.DeleteLayerFromStringMap(dict, layerHostObjectUid);
                        TotalFrameUtils.SaveLayerFramesToStringMap(dict, layersFramesInfo);

                        entity.Set<IDictionary<string, string>>(field, dict);
                        element.DirectFrameHost.SetEntity(entity);

                        try 
                        {
                            // Elements are deleted only after the storage has been updated. A
                            // failure here leaves the storage already without this layer.
                            MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameDeleter fdelete = new Classes.Framing.FramingServices.FrameDeleter(element.Document);
                            fdelete.Delete(this);
                        }
                        catch{}


                        //try delete the stored framedata
                        if (layersFramesInfo.FramedLayers.Count == 0)
                        {
                            TotalFrameUtils.DeleteEntity(element);
                        }
                    }
                    else
                    {
                        TotalFrameUtils.DeleteEntity(element);
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns start beams first, then end beams, since both lists come from
        /// GetWallStartEndSegmentBeams with Left and then Right.
        /// </summary>
        public List<Autodesk.Revit.DB.FamilyInstance> GetWallEndBeams(Autodesk.Revit.DB.Document doc)
        {
            var beams = GetWallStartSegmentBeams(doc);
            beams.AddRange(GetWallEndSegmentBeams(doc));
            return beams;
        }
        public List<Autodesk.Revit.DB.FamilyInstance> GetWallStartSegmentBeams(Autodesk.Revit.DB.Document doc)
        {
            return GetWallStartEndSegmentBeams(doc, FrameSide.Left);
        }
        public List<Autodesk.Revit.DB.FamilyInstance> GetWallEndSegmentBeams(Autodesk.Revit.DB.Document doc)
        {
            return GetWallStartEndSegmentBeams(doc, FrameSide.Right);
        }

        /// <summary>
        /// A failure in one end segment skips only that segment's beams. A null SideSegments is
        /// caught by the outer try and gives an empty list.
        /// </summary>
        public List<Autodesk.Revit.DB.FamilyInstance> GetWallStartEndSegmentBeams(Autodesk.Revit.DB.Document doc, FrameSide side)
        {
            var beams = new List<Autodesk.Revit.DB.FamilyInstance>();
            try
            {
                var endSegments = this.SideSegments.Where(x => x.Side == side);
                foreach (var endS in endSegments)
                {
                    try
                    {
                        var beamsFromEndSegment = endS.GetAllBeams(doc);
                        beams.AddRange(beamsFromEndSegment);
                    }
                    catch { }
                }
            }
            catch { }
            return beams;
        }

        /// <summary>
        /// Creates a TJoinInfo whose centre segment is a vertical line on this wall's profile
        /// plane. It records the connecting wall's UniqueId and the default T join type, then
        /// appends the join to TJoinsManger. The manager and its list are created on first use.
        /// </summary>
        public TJoinInfo AddTJoin(FramingHost frameHost, Wall connectingWall, XYZ intersectionPoint, MideLia.Revit.FramingExtensions4D.Classes.Utils.WallAndInteger wai, MideLia.Revit.FramingExtensions4D.Classes.Profile.HostObjectProfileInLayer currentWallProfile)
        {
            var TJoin = new TJoinInfo();

            // The intersection point is projected onto the profile plane, so the join lies in this
            // wall's framing plane whatever height or offset the caller's point has.
            intersectionPoint = currentWallProfile.ProfilePlane.PointProjectionOnPlane(intersectionPoint);

            var center = LineUtils.NewLineBound(intersectionPoint, intersectionPoint + Autodesk.Revit.DB.XYZ.BasisZ * 10);


            // The centre line used for the join is the one GetCenterLine returns from the
            // wall-and-integer pair, the host and the current profile.
            center = TotalFrameUtils.GetCenterLine(wai, frameHost.Document, frameHost, connectingWall, currentWallProfile);



            Wall joinstWall = null;
            try
            {
                // For a cross join, the main core line's start point becomes the intersection
                // point, and the centre line is requested again. The join type becomes Cross only
                // when a core line is found. A failure here keeps the plain T join built above.
                if (wai != null && wai.IsCrossJoin)
                {
                    var coreline = wai.GetCrossJoinMainCoreLine(out joinstWall);
                    if (coreline != null)
                    {
                        intersectionPoint = currentWallProfile.ProfilePlane.PointProjectionOnPlane(CurveUtils.GetEndPoint(coreline, 0));
                        center = LineUtils.NewLineBound(intersectionPoint, intersectionPoint + Autodesk.Revit.DB.XYZ.BasisZ * 10);


                        center = TotalFrameUtils.GetCenterLine(wai, frameHost.Document, frameHost, connectingWall, currentWallProfile);

                        TJoin.TConnectionType = FramingJoins.JoinTypes.TJoinConnectionType.Cross;
                    }
                }
            }
            catch { }

            TJoin.CenterSegment = new VerticalFrameSegment(center, 0, FrameSide.Undefined);
            TJoin.ConnectorWallUID = connectingWall.UniqueId;

            // In a cross join the wall returned by GetCrossJoinMainCoreLine replaces the
            // connecting wall as the recorded connector.
            if (joinstWall != null) TJoin.ConnectorWallUID = joinstWall.UniqueId;

            // GetDefaultFrameInfo loads the configured defaults if none are set yet, so the join
            // type comes from configuration rather than an empty default object.
            TJoin.JoinType = GetDefaultFrameInfo().DefaultWallFrame.TJoinType;
            
            if (this.TJoinsManger == null)
            {
                this.TJoinsManger = new Classes.Framing.FrameEnds.T.TJoinManager();
                this.TJoinsManger.TJoins = new List<TJoinInfo>();
                this.TJoinsManger.TJoins.Add(TJoin);
            }
            else
            {
                this.TJoinsManger.TJoins.Add(TJoin);
            }
            return TJoin;
        }

        /// <summary>
        /// Returns the first side segment whose beam manager contains studUid, and sets index to
        /// its position. When nothing matches, or studUid is blank, it returns null with index 0.
        /// Index 0 also means the first segment matched, so callers must check for null and not
        /// rely on index alone. For example, with segments A, B, C and the stud in B, the method
        /// returns B with index 1.
        /// </summary>
        public EndFrameSegment FindEndSegmentByStud(string studUid, out int index)
        {
            index = 0;
            EndFrameSegment sidesegm = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(studUid) && this.SideSegments != null && this.SideSegments.Count > 0)
                {
                    for (int i = 0; i < this.SideSegments.Count; i++)
                    {
                        var eSeg = this.SideSegments[i];
                        if (eSeg != null && eSeg.ProfileCurve != null && eSeg.ProfileCurve.FramingBeamsMngr != null && eSeg.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid))
                        {
                            index = i;
                            return eSeg;
                        }
                    }
                }
            }
            catch { }
            return sidesegm;
        }

        /// <summary>
        /// Returns the first T join whose centre segment's beam manager contains studUid. It
        /// returns null when the stud is blank, there are no joins, or none match.
        /// </summary>
        public TJoinInfo FindTJoinByStud(string studUid)
        {
            TJoinInfo joinInf = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(studUid) && this.TJoinsManger != null && this.TJoinsManger.TJoins != null)
                {
                    joinInf = this.TJoinsManger.TJoins.Find(x => x != null && x.CenterSegment != null && x.CenterSegment.ProfileCurve != null && x.CenterSegment.ProfileCurve.FramingBeamsMngr != null && x.CenterSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                }
            }
            catch { }
            return joinInf;
        }

        /// <summary>
        /// Searches the additional elements in a fixed order: horizontal, vertical, vertical
        /// support studs, then vertical blocks. The first hit wins, and its matching
        /// AdditionalElementType tells the caller which type to cast the returned object to.
        /// </summary>
        public object FindAdditionalElementByStud(string studUid, out AdditionalElementType additionalElementType)
        {
            object o = null;
            additionalElementType = AdditionalElementType.Vertical;
            try
            {
                if (!string.IsNullOrWhiteSpace(studUid))
                {
                    if (this.AdditionalElementsManager?.Horizontal != null)
                    {
                        o = this.AdditionalElementsManager.GetAllHorizontal().Find(x => x?.CreatedSegment?.ProfileCurve?.FramingBeamsMngr != null && x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                        // The type is set whenever a list is searched, even if nothing is found.
                        // On a full miss, the out value names the last category whose list
                        // existed, or Vertical if none did. For example, with only Horizontal
                        // present and no match, the result is null with Horizontal.
                        additionalElementType = AdditionalElementType.Horizontal;
                    }
                    if (o == null)
                    {
                        if (this.AdditionalElementsManager?.Vertical != null)
                        {
                            o = this.AdditionalElementsManager.Vertical.Find(x => x?.CreatedSegment?.ProfileCurve != null && x.CreatedSegment.ProfileCurve.FramingBeamsMngr != null && x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                            additionalElementType = AdditionalElementType.Vertical;
                        }
                    }
                    if (o == null)
                    {
                        if (this.AdditionalElementsManager?.VerticalSupportStuds != null)
                        {
                            o = this.AdditionalElementsManager.VerticalSupportStuds.Find(x => x?.CreatedSegment?.ProfileCurve?.FramingBeamsMngr != null && x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                            additionalElementType = AdditionalElementType.SupportStudVertical;
                        }
                    }
                    if (o == null)
                    {
                        if (this.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks != null)
                        {
                            o = this.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks.Find(x => x?.CreatedSegment?.ProfileCurve?.FramingBeamsMngr != null && x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(studUid));
                            additionalElementType = AdditionalElementType.VerticalBlock;
                        }
                    }
                }
            }
            catch { }
            return o;
        }

        /// <summary>
        /// Applies defaultFrameInfo to this frame: it merges it into CommonWallFrameInfo and keeps
        /// the clone made by ObjectCopier.CloneXML as DefaultFrameInfo. Exceptions are swallowed,
        /// so a failure partway leaves whatever was set up to that point.
        /// </summary>
        public void SetDefault(DefaultFrameInfo defaultFrameInfo, bool applyRealDefaults = false, bool apllyInstanceToolSettings = false)
        {
            try
            {
                // Unless real defaults are requested, the current common stud settings are copied
                // into the defaults first, so the merge below keeps them.
                if (!applyRealDefaults) CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(defaultFrameInfo);

                this.CommonWallFrameInfo = CommonFrameInfo.ApplyDefaults(this.CommonWallFrameInfo, defaultFrameInfo, true);
                this.DefaultFrameInfo = Classes.Utils.ObjectCopier.CloneXML<DefaultFrameInfo>(defaultFrameInfo);


                // Tool settings and filter are taken from the stored clone, not from the argument,
                // so later changes to defaultFrameInfo do not reach them through this assignment.
                if (apllyInstanceToolSettings)
                {
                    this.CommonWallFrameInfo.ToolsSettings = this.DefaultFrameInfo.DefaultWallFrame.ToolsSettings;
                    this.CommonWallFrameInfo.Filter = this.DefaultFrameInfo.DefaultWallFrame.Filter;
                }



            }
            catch { }
        }
    }
}
