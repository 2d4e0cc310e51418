/*
 * Creates or updates the two nogging arrays of a wall frame, choosing for each array between a
 * diagonal and a plain TwoArrayNoggingsManager. CreateUpdateNoggings reads the frame's
 * configuration type and hands everything to CreateUpdateNoggingsMetalOrCutHoles. That method
 * picks and initializes the managers from the nogging settings, then runs
 * NoggingsUpdater.CreateUpdateNoggngsInner once for array 1 and once for array 2. Each manager
 * gets InitData with the same wall profile, opening boxes and frame manager before it is passed
 * on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Config = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingElement;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Management;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Settings;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
    public class DiagonalNoggingUpdater
    {
        
        
        public static void CreateUpdateNoggings(NoggingsManager nm, FramePolygon framePolygon, Document doc,
            TotalFrame frame, FramingHost frameHost,
            HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater,
            List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, bool isCutOpenings
            , FamilySymbol verticalSymbol
            , List<OrientedBoundingBoxFromElements> openingBoxesFromElements
            )
        {
            try
            {
                // The configuration type is computed here so the caller does not have to supply
                // it.
                Config.ConfigurationType ct = frame.GetConfigurationType();
                CreateUpdateNoggingsMetalOrCutHoles(nm, framePolygon, doc, frame, frameHost, wallsProfile, framingUpdater, openingBoxes, openingBoxesRealHeight, isCutOpenings, verticalSymbol, ct , openingBoxesFromElements);     
            }
            catch (Exception e)
            {
                
            }
        }

        public static void CreateUpdateNoggingsMetalOrCutHoles(NoggingsManager nm, FramePolygon framePolygon, Document doc,
            TotalFrame frame, FramingHost frameHost,
            HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater,
            List<OrientedXYZBox> openingBoxes, List<OrientedXYZBox> openingBoxesRealHeight, bool isCutOpenings
            , FamilySymbol verticalSymbol
            , Config.ConfigurationType ct
            , List<OrientedBoundingBoxFromElements> openingBoxesFromElements
            )
        {
            try
            {
                // Any diagonal placement type other than None switches both arrays to a single
                // diagonal manager.
                bool useDiagonalFirstArray = nm.Settings.Settings.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None;
                TwoArrayNoggingsManager noggingManager1 = null;
                TwoArrayNoggingsManager noggingManager2 = null;
                if (useDiagonalFirstArray)
                    {                      
                        noggingManager1 = new DiagonalTwoArrayNoggingsManager(nm, frameHost, framePolygon, frame,ct);
                        noggingManager1.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                        framingUpdater._frameManager, framingUpdater);                      
                        // Both arrays share this one instance, so the two inner calls below run on
                        // the same initialized data.
                        noggingManager2 = noggingManager1;
                    }
                    else
                    {
                        // These flags are true when AttachToTopBottomPlateSide is false, so a set
                        // flag selects the plain manager and a cleared flag selects the diagonal
                        // one.
                        var isAttachBottomPlate= !nm.Settings.Settings.Array1.AttachToTopBottomPlateSide;
                        var isAttachTopPlate = !nm.Settings.Settings.Array2.AttachToTopBottomPlateSide;
                        
                        // For example, Array1.AttachToTopBottomPlateSide = true gives
                        // isAttachBottomPlate = false, so array 1 gets a
                        // DiagonalTwoArrayNoggingsManager.
                        if(isAttachBottomPlate)
                        {
                            noggingManager1 = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame,ct);
                            noggingManager1.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                                framingUpdater._frameManager, framingUpdater);                      
                        }
                        else {noggingManager1 = new DiagonalTwoArrayNoggingsManager(nm, frameHost, framePolygon, frame,ct);
                            noggingManager1.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                                framingUpdater._frameManager, framingUpdater);  }
                        
                        
                        // Chosen independently of array 1, so the arrays can end up with different
                        // manager types, for example array 1 diagonal and array 2 plain.
                        if(isAttachTopPlate)
                        {
                            noggingManager2 = new TwoArrayNoggingsManager(nm, frameHost, framePolygon, frame,ct);
                            noggingManager2.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                                framingUpdater._frameManager, framingUpdater);                      
                        }
                        else {noggingManager2 = new DiagonalTwoArrayNoggingsManager(nm, frameHost, framePolygon, frame,ct);
                            noggingManager2.InitData(wallsProfile, openingBoxes, openingBoxesRealHeight,
                                framingUpdater._frameManager, framingUpdater);  }
                    }

                // The index 1 tells the inner updater which array this manager serves. It runs
                // before array 2, and with diagonal placement both calls get the same manager.
                NoggingsUpdater.CreateUpdateNoggngsInner(noggingManager1, nm, doc, frame, frameHost, framingUpdater,
                    isCutOpenings, 1,
                    verticalSymbol, openingBoxesFromElements);
                                
                // Second pass with index 2. It uses noggingManager2, which is either its own
                // manager or, with diagonal placement, the same instance used for array 1.
                NoggingsUpdater.CreateUpdateNoggngsInner(noggingManager2, nm, doc, frame, frameHost, framingUpdater,
                    isCutOpenings, 2,
                    verticalSymbol, openingBoxesFromElements);

            }
            catch (Exception e)
            {
                
            }
        }
    }
}
