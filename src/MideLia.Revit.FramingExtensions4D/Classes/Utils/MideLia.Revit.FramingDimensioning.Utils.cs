/*
 * Picks, from a list of assembly views, those that should receive automatic dimensions. It looks
 * at each view's assembly view type and frame layer type. The global FRAME_HOST_TYPE chooses which
 * table of accepted layer and view-type pairs applies. Views keep their input order, and any view
 * whose pair is not accepted is dropped.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using MideLia.CollectionExtensions;
using MideLia.Common.Signaling;
using MideLia.ElementExtentions;
using MideLia.ElementUtils;
using MideLia.Revit.Extentions;
using MideLia.Revit.Extentions.Geometry;
using MideLia.Revit.Extentions.Measurements;
using MideLia.Revit.Extentions.Selections.SelectionFilters;
using MideLia.Revit.Extentions.Views;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Factories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Helpers.Assemblies;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Strategies.Measures.JoinDivide;
using MideLia.Revit.FramingDimensioning.BusinessLogic.ViewModel.MainView.Actions.AutoMeasure.Helper;
using MideLia.Revit.FramingDimensioning.BusinessLogic.ViewModel.MainView.Common.Model;
using MideLia.Revit.FramingDimensioning.BusinessLogic.ViewModel.MainView.Common.Model.Enumerations;
using MideLia.Revit.FramingDimensioning.BusinessLogic.ViewModel.MainView.Configuration;
using MideLia.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using MideLia.Revit.FramingExtensions4D.Classes.Configuration;
using MideLia.Revit.FramingExtensions4D.Classes.DimensionDescription;
using MideLia.Revit.FramingExtensions4D.Classes.Dimensions;
using MideLia.Revit.FramingExtensions4D.Classes.WorkShop;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.FramingExtensions4D.Frame.SystemModels;
using MideLia.Utilities;
using CommonLibraryUnitType1;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class FrameDimensioningUtils
    {
        /// <summary>
        /// Returns a new list on every call, and it is empty when assViews is null. If an exception
        /// occurs, it is swallowed and the views collected up to that point are returned.
        /// </summary>
        public static List<Autodesk.Revit.DB.View> GetViewsForDimension<T>(List<T> assViews) where T : Autodesk.Revit.DB.View
        {
            List<Autodesk.Revit.DB.View> viewsForDim = new List<Autodesk.Revit.DB.View>();
            try
            {
                if (assViews!=null)
                {
                    foreach (var v in assViews)
                    {
                        var view = (Autodesk.Revit.DB.View)v;
                        // Null entries in the input are skipped.
                        if (view!=null)
                        {
                            RevitAssemblyViewType viewType = AssemblyViewConfigItem.GetViewType(view);

                            FrameLayerType layerType = AssemblyViewConfigItem.GetLayerType(view);
                            // The host type is read from shared global state for every view, so
                            // the same input can give different results depending on that state.
                            if (GLOBAL_STATE.FRAME_HOST_TYPE == FramingExtensions4D.Classes.DataClasses.FrameHostType.FloorFrame)
                            {
                                // For floor frames, Frame, secondary-frame and sheathing/paneling
                                // layers accept detail section A, front, back and top elevations,
                                // and plan details. Bottom, left and right elevations and section
                                // B are excluded here.
                                if (layerType == FrameLayerType.Frame || layerType.IsSecomdaryFrame() || layerType.IsSheathingOrPaneling())
                                {
                                    if (viewType.IsDetailSectionA() ||
                                        viewType == RevitAssemblyViewType.ElevationFront ||
                                        viewType == RevitAssemblyViewType.ElevationBack ||
                                        viewType == RevitAssemblyViewType.ElevationTop ||
                                        viewType.IsPlanDetail())
                                    {
                                        viewsForDim.Add(view);
                                    }
                                }
                                else
                                {
                                    // Nailer layers on floors take the same set without detail
                                    // section A. Every other floor layer type is dropped.
                                    if (layerType == FrameLayerType.Nailer)
                                    {
                                        if (viewType == RevitAssemblyViewType.ElevationFront ||
                                            viewType == RevitAssemblyViewType.ElevationBack ||
                                            viewType == RevitAssemblyViewType.ElevationTop ||
                                            viewType.IsPlanDetail())
                                        {
                                            viewsForDim.Add(view);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For any other host type, the accepted layers also include None
                                // and Batting, while Nailer is excluded. For example, a
                                // Frame-layer ElevationLeft view is kept here, but it is dropped
                                // for a floor frame.
                                if (layerType == FrameLayerType.Frame
                               || layerType.IsSecomdaryFrame() || layerType.IsSheathingOrPaneling() || layerType == FrameLayerType.None || layerType == FrameLayerType.Batting)
                                {
                                    // The non-floor host accepts all six elevations, plan details,
                                    // and both detail section kinds.
                                    if (viewType == RevitAssemblyViewType.ElevationTop ||
                                        viewType == RevitAssemblyViewType.ElevationBottom ||
                                        viewType.IsPlanDetail() ||
                                        viewType == RevitAssemblyViewType.ElevationFront ||
                                        viewType == RevitAssemblyViewType.ElevationBack ||
                                        viewType == RevitAssemblyViewType.ElevationLeft ||
                                        viewType == RevitAssemblyViewType.ElevationRight ||
                                        viewType.IsDetailSectionA() ||
                                        viewType.IsDetailSectionB())
                                    {
                                        viewsForDim.Add(view);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
            }

            return viewsForDim;
        }
    }
}
