/*
 * Draws grid annotation lines in assembly views for framing hosts and records them on each view.
 * For each host it finds the model grid planes crossing the host element. For each view whose
 * config allows grids, it builds the view's boundary planes, pushes them out to any dimension
 * boundary, cuts each grid plane with the view plane and clips the result between opposite
 * boundaries. A line-based annotation family, loaded once per host when first needed, is placed
 * along that segment. The grid and annotation pairs are then persisted into the view's
 * ViewDimensions data.
 */
using MideLia.CollectionExtensions;
using MideLia.ElementExtentions;
using MideLia.ElementUtils;
using MideLia.ElementUtils.CreateElementUtils;
using MideLia.ElementUtils.GridUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.StartUp;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.NewFolder;
using MideLia.Revit.FramingExtensions4D.Classes.WorkShop;
using MideLia.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;
using MideLia.Revit.UnitUtilities;
using MideLia.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using static Ac.ProgressBar.Progress;

using GridUtilities = MideLia.ElementUtils.GridUtils.GridUtilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    public class GridAnnotationPlacer
    {
        public GridAnnotationPlacer()
        {
        }

        public void PlaceGridAnnotations<T>(List<FramingHost> frameHosts, List<T> allViews, AssemblyViewConfig assemblyConfig)
            where T : View
        {
            // A null host list does nothing; each host is handled on its own, so the symbol load
            // and error handling run once per host.
            if(frameHosts != null)
            {
                foreach(var frameHost in frameHosts)
                {
                    PlaceGridAnnotations(frameHost, allViews, assemblyConfig);
                }
            }
        }

        /// <summary>
        /// Place annotation to each selected view in current view plane.
        /// </summary>
        public void PlaceGridAnnotations<T>(FramingHost frameHost, List<T> allViews, AssemblyViewConfig assemblyConfig) where T : View
        {
            // Any exception ends the work for this host silently; views already handled keep their
            // annotations.
            try
            {
                // IsShown and SetComment come from the static Progress import and update the
                // progress display only while it is shown.
                if(IsShown)
                {
                    SetComment(FramingLocalizationUtils.GetString("messagePlacingGridAnnotations"));
                }

                // Grid planes are computed once per host and reused for all of its views.
                var gridPlanes = GetGridPlanesIntersectingElement(frameHost.DirectFrameHost);
                FamilySymbol gridSymbol = null;
                foreach(var view in allViews)
                {
                    AssemblyViewConfigItem viewConfig = assemblyConfig.GetViewParameters(view);
                    if(viewConfig != null && viewConfig.IsGridsInsertable())
                    {
                        // The symbol is loaded lazily, only when the first view that accepts grids
                        // is reached; a failed load returns from the method, skipping every
                        // remaining view of this host.
                        if(gridSymbol == null)
                        {
                            gridSymbol = GetGridAnnotationSymbol(frameHost.Document);

                            if(gridSymbol == null)
                            {
                                return;
                            }
                        }

                        // Two sets of boundary planes are built: the dimension boundary from
                        // ViewDimensionBoundaryUtils (passed 0.5) and the view's own boundary
                        // planes (passed 1); below, each side takes whichever lies further out.
                        ViewDimensionBoundary viewGridDimension =ViewDimensionBoundaryUtils.GetViewDimensionsBoundary(frameHost.Document, view, 0.5);
                        var results = ViewDimensionBoundary.GetViewBoundaryPlanes(view, 1);
                        var viewPlane = view.GetViewPlane();

                        if(viewGridDimension != null)
                        {
                            // A side is replaced by the dimension plane when
                            // IsPointGreatherThenInVector puts its origin beyond the view plane
                            // along that side's outward direction: up for top, down for bottom,
                            // minus right for left, right for right. A null dimension boundary
                            // leaves the view planes unchanged.
                            if(viewGridDimension.TopPlane != null && viewGridDimension.TopPlane.Origin.IsPointGreatherThenInVector(results.TopPlane.Origin, view.UpDirection))
                                results.TopPlane = viewGridDimension.TopPlane;

                            if(viewGridDimension.BottomPlane != null && viewGridDimension.BottomPlane.Origin.IsPointGreatherThenInVector(results.BottomPlane.Origin, view.UpDirection.Negate()))
                                results.BottomPlane = viewGridDimension.BottomPlane;

                            if(viewGridDimension.LeftPlane != null && viewGridDimension.LeftPlane.Origin.IsPointGreatherThenInVector(results.LeftPlane.Origin, view.RightDirection.Negate()))
                                results.LeftPlane = viewGridDimension.LeftPlane;

                            if(viewGridDimension.RightPlane != null && viewGridDimension.RightPlane.Origin.IsPointGreatherThenInVector(results.RightPlane.Origin, view.RightDirection))
                                results.RightPlane = viewGridDimension.RightPlane;
                        }

                        var viewGridInstances = new List<ViewGridInstance>();

                        if(viewPlane != null)
                        {
                            foreach(var gridPlane in gridPlanes)
                            {
                                // A failure on one grid only skips that grid; the rest of the grid
                                // planes are still tried.
                                try
                                {
                                    // A grid plane whose normal is perpendicular to the view's up
                                    // direction contains that direction, so it cuts the view plane
                                    // in a vertical line; perpendicular to the right direction
                                    // gives a horizontal line. Grids at any other angle get no
                                    // annotation.
                                    var gridIsVerticalInView = view.UpDirection.IsVectorsPerpendicular(gridPlane.GridsPlane.Normal);
                                    var gridIsHorizontalInView = view.RightDirection.IsVectorsPerpendicular(gridPlane.GridsPlane.Normal);

                                    if(gridIsVerticalInView || gridIsHorizontalInView)
                                    {
                                        var gridIntersectionLine = viewPlane.PlanePlaneIntersection(gridPlane.GridsPlane);
                                        XYZ bottomIntersection = null;
                                        XYZ topIntersection = null;
                                        // Vertical lines are clipped between the bottom and top
                                        // planes and horizontal ones between the left and right
                                        // planes, giving the two end points of the annotation
                                        // line.
                                        if(gridIsVerticalInView)
                                        {
                                            bottomIntersection =
                                                gridIntersectionLine.CurvePlaneIntersection(results.BottomPlane);
                                            topIntersection =
                                                gridIntersectionLine.CurvePlaneIntersection(results.TopPlane);
                                        }
                                        else if(gridIsHorizontalInView)
                                        {
                                            bottomIntersection =
                                                gridIntersectionLine.CurvePlaneIntersection(results.LeftPlane);
                                            topIntersection =
                                                gridIntersectionLine.CurvePlaneIntersection(results.RightPlane);
                                        }

                                        // The line-based family instance is created with the view
                                        // as its owner, so it exists only in this view.
                                        var gridAnnotation = frameHost.Document.NewFamilyInstance(
                                            LineUtils.NewLineBound(bottomIntersection, topIntersection),
                                            gridSymbol, view);
                                        if(gridAnnotation != null)
                                        {
                                            ViewGridInstance viewGridDimensionInstance = new ViewGridInstance
                                            {
                                                GridInModel =
                                                    new PersistableElement(gridPlane.Grid),
                                                GridAnnotationInView = new PersistableElement(gridAnnotation)
                                            };
                                            viewGridInstances.Add(viewGridDimensionInstance);
                                            // Scale follows the view scale and Value carries the
                                            // model grid's name.
                                            gridAnnotation.SetParameterValue("Scale", view.Scale);
                                            gridAnnotation.SetParameterValue("Value", gridPlane.Grid.Name);
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }

                        // Only views that received at least one annotation have their stored
                        // ViewDimensions updated and persisted; the new pairs are appended to the
                        // ones the view already holds.
                        if(viewGridInstances.Any())
                        {
                            var viewDimension = ViewDimensions.GetViewDimensions(view);
                            viewDimension.GridAnnotationInstances.AddRange(viewGridInstances);
                            viewDimension.Persist(view);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public static List<GridPlane> GetGridPlanesIntersectingElement(Element directFrameHost)
        {
            // Narrows the grid planes in two steps: first those near the element, then only the
            // ones that intersect it.
            var gridPlanes = GridUtilities.CollectGridPlanesNearElement(directFrameHost);
            gridPlanes = GridUtilities.GetIntersectingGridPlanes(directFrameHost, gridPlanes);
            return gridPlanes;
        }

        private static FamilySymbol GetGridAnnotationSymbol(Document doc)
        {
            try
            {
                // The metric family file is the default, and imperial document units switch to the
                // imperial file. In framing tool mode both are overridden by one file name from
                // the workshop library location.
                var gridAnnotationFileName = CommonLibaryPaths.GridDimensionFileNameMetric;
                if(DocumentUnitManager.PropertyUnitsIsImperial(doc))
                {
                    gridAnnotationFileName = CommonLibaryPaths.GridDimensionFileNameImperial;
                }
                var gridAnnotationRfaPath =
                    System.IO.Path.Combine(ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(),
                        gridAnnotationFileName);
                if(GLOBAL_PARAMETERS.IsFramingTool)
                {
                    gridAnnotationRfaPath = System.IO.Path.Combine(FramingStartupUtils.GetWorkshopGridAndGravityPointMainLibraryFilesLocation(), CommonLibaryPaths.GridDimensionFileName);
                }

                LoadFamilyResult loadFamilyResult;
                return FamilyLoaderUtilities.LoadFamilySymbol(doc, gridAnnotationRfaPath, "Grid", true,
                    out loadFamilyResult, ConfigAppDomain.GetComponentDisplayName());
            }
            catch(Exception e)
            {
                // Any load error is shown to the user and null is returned, which makes the caller
                // stop placing grids for that host.
                MessageBox.Show(e.Message, ConfigAppDomain.GetComponentName(), MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return null;
        }
    }
}
