// Namespaces that the add-in's files import with a using line but from which none of them uses a type:
// declared here with no types, so those using lines stand.

namespace CommonLibraryUnitType1
{
}

namespace ConversionFactors
{
}

namespace DefaultTemplatesExtentions
{
}

namespace DimensionGenerator
{
}

namespace ExtensionMethods
{
}

namespace GongSolutions.Wpf.DragDrop.Context
{
}

namespace MideLia.AssemblyDrawing.AsyncEditor
{
}

namespace MideLia.BimCore.Classes.ElementsHolder
{
}

namespace MideLia.BimCore.Codes
{
}

namespace MideLia.BimCore.Common.Json
{
}

namespace MideLia.BimCore.HostSubParts
{
}

namespace MideLia.BimModeling
{
}

namespace MideLia.BimModeling.MarkPlacement.NameIRule
{
}

namespace MideLia.Bindings
{
}

namespace MideLia.CompoundStructureExtensions.Enums
{
}

namespace MideLia.EXTENTIONS
{
}

namespace MideLia.Elements.Analytical.Last
{
}

namespace MideLia.Geometry.ElementGeometryExtensions
{
}

namespace MideLia.Geometry.Interfaces
{
}

namespace MideLia.GeometryAnalyzer.Analyze.Sloped
{
}

namespace MideLia.GeometryAnalyzer.Analyzers.EdgesDataAnalyzer
{
}

namespace MideLia.GeometryAnalyzer.Enumerations
{
}

namespace MideLia.GeometryAnalyzer.Scan.Base
{
}

namespace MideLia.GeometryExtensions
{
}

namespace MideLia.Revit.App
{
}

namespace MideLia.Revit.App.Localization
{
}

namespace MideLia.Revit.App.PickSearch.ExactObject
{
}

namespace MideLia.Revit.CompoundStructureExtensions.ExtendedModels.Wall
{
}

namespace MideLia.Revit.Family
{
}

namespace MideLia.Revit.Frame2
{
}

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Helpers.Assemblies
{
}

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Strategies.Measures.JoinDivide
{
}

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.ViewModel.MainView.Actions.AutoMeasure.Helper
{
}

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.ViewModel.MainView.Common.Model
{
}

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.ViewModel.MainView.Common.Model.Enumerations
{
}

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.ViewModel.MainView.Configuration
{
}

namespace MideLia.Revit.FramingDimensioning.DataClasses.Profiles
{
}

namespace MideLia.Revit.FramingDimensioning.Managers.FrameAndProgressBarRefresherMiddleware
{
}

namespace MideLia.Revit.FramingDimensioning.Model
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.APITransactions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.AcadApp
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.FrameSolidBage
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Analyze.Structural.NeighboringWalls
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Analyze.Structural.OpeningsInWall.FramingWallOpenning
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Bridging.Common
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.ElementRules
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.CalculatorConstants
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.CommonUI.ExecutionOrderSwitching.HelperClasses
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Configuration
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Contract.Data.External
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.CurtainWall
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Opening.Validation
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DTO.OpeningForConfigDTO
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock.RawForCut
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Creation.Configuration
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Nogging
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Model
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Analytical
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules.Exceptins
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules.PolygonsStiffener
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Bottom.Pad
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.ButtomSupportAndTrimmers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Combos.DefaultConfig
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.CustmonSpanReplacement.Exceptions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.CutJoins
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Base
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.DefaultOpeningModel.Configurations
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Identifications
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Items
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.BottomTrimmer
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes.TopTrimmer
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.OpeningFrame
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.VMs.Bases
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.ConfigTemplates
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Details
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Framing
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FramingLayers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FramingLayers.Factories
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings.ViewModels
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Storage
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Storage.StorageAdapters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details.Additional
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations.ForExistingDocuments.Printables
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations.ForExistingDocuments.RuleParameters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations.ForExistingDocuments.TreeColumns
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Elevations.Trimmer
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Exceptions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Exceptions.JoinCut
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Exceptions.UIExceptions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FamilyInstancesManagement
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FrameEndsNumberingLayerType
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FramingInfo
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.GirderSettings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.GlobalConstants.GlobalParameters.OpeningProfileParameters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Header
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Hosts
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Internal.Noggings.NoggingGroup
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.JJF_Probe
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Joining
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Joining.TrimmerJoining
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Joins.CustomFramingJoins.Model
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Jsons
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Metadata
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Noggings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Online
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cut
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FormulaClasses
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FramingServices.Params
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Roughs
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Schedule
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Settings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer.Segments
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Window
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Windows
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.OpeningConfig.ViewModel
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Openings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.PlatePlusData
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile.Common
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile.ProfileUtils
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile.Properties
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.ProfileOffset
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.ResultClasses
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Round
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Services
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Settings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.SheathingPanels
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.SimpleOpenings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.SimpleOpenings.PossibleGenerationFailedException
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Top.Cover
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Top.Profiles.Update.Models.TopProfiles
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TopPlates.Execptions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TopPlates.Validation
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameExtensions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TrussGalztingOptions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Trusses
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TypeInfoClasses
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalFramesSets
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles.FramingServices
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Walls
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Database
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DimensionDescription
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Enums
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.EnumsTypes
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Exceptions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Extensions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Features.Common
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Features.Common.Framing.FramingLayout
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Features.Common.Settings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Features.FramingLayout
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Features.Numbering.CopyNumbering
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Features.Settings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Features.Settings.InsidePane
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.FrameData
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Allign
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Allign.AllignByGrid
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.BeamSplitting
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Clashes
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CopyPaste
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Create
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Creators
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Creators.Openings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Creators.Openings.CreatorBase
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CuredBox
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomDetails
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomDetails.Details
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Insertion
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.JoinItemStud
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard.Dependant
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard.Quantity
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard.Quantity.SingleFramingElements
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard.Quantity.SingleFramingElements.Braces
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.ReferencesAnalyzer
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.ViewModel
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Engines
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameConnections
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.V
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingElement
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingElementPlacer
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FramingElementPlacer.Elements.Openings.Frames.Custom.Modes
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Layers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.NonStandartBeamRotation
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Parameters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Tweaks
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingSettings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Clashes.ToCutClashes
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Intersections.ToAddTracker
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Joins.CleanerCutBeam
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Intersect.Tracker
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Layering
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Layers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Model
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Models
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Models.SideSegments
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.MainFeatures
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.MainFeatures.MiddlePointUpdater
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.Offset
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Noggings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Noggings.Experimental
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Openings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Profiles
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Serialization
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Services
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.Frames.Segments.Services
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.GetInfo
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.Layers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.Materials.Get
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.Openings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.CustomJoins
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.CustomJoins.Insertion.SortAndCope
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Features
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Features.GhostStuds
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Timber
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Base.Plates.View.Settings.Base
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Bottom
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Common
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Createtion
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters.FramingServices.Params
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Panels
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Utils
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.FullFrameUpdate
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.DefaultsInitialization
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.DependantSettings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame.CrippleRidge
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.MostInsideSyplementaryFraming
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.MostInsideSyplementaryFraming.BetweenOpenings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PreUpdate
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.RotateByMidlines
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening.HelperClasses
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SillConfiguration
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SillConfiguration.Parameters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopBottomHeaderAndSide
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopSupportHeader
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Settings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Sheathing
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.SimpleUpdaters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.SimpleUpdaters.SimpleSecondaryMemberUpdaters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.T
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Triangle
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.GetData
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Utils
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.WallTypeManager
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.WallTypeManager.CustomJoins
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.UpdateCreate
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.UpdateCreate.Openings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.ViewModels
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.ViewModels.EndFraming.Joints
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.WallFraming
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.WallFramingSettingsReaders
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Web
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.GlobalParameters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Globals
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.ImportExport
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.InBetweenLogic.LineLogic
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.InputWindows
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Intersect.Extentions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CTJoinsEditor
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CTJoinsEditor.MinSupportAdjustments
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Common
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Items
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.NewVersionDirections
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.Validation
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Joints
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.LayerExtensions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Legacy.Config.Wall.ConfigForCopy
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.LoggerSetup
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Management
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingStuds
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.OpeningSettings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Misc
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Modifiers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Obsolete
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Opening.CreateOpening
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.OpeningWithOptions.Elements
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.OpeningWithOptions.Settings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Parameters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Parameters.Opening
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.PlatePriortyRollback
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Peristance
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Peristance.Frame
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.APICF
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.APICF.Rule
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.Document
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.ExistingDoc11
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.ExistingDoc16
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.ExistingDoc7
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.Joins
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.Openings.ConditialJoin.DocumentProcessors
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.Transfer
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.TrussProcessors
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.View
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.View.CrippleCustomProcessor.Joins
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Processors.Views
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile.BottomProfileSegmentTypes
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile.Segments
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.RevitElements
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Roof.Settings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Rules.ProtectionBoxesOfElements
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.Rules.ElementRules
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Serialization.FramingJoins
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Services.GetFrameElement
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Services.RevitHelpers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Services.Search
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Services.TopBottomPlates
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Sip.NonBearingSipCommon.SipCutBox
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Split.StudSplit.ViewModel
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Stairs
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Tetris.Joins
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Trimmers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.UpdateFraming
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.UpdateFraming.Framers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utility
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.BuildInPlaceHelpers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.Chanherlain
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.Comparers
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.FrameElements
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingAppAssistant
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.FramingAppAssistant.CommitableAppSettings
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.Hlp
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.HostUtils
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.HostUtils.CcSipping
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.Parameters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.Segment
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.Setup
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.TypeModel
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.UpdaterUtils
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.Views
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Vectors
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Versions
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData.Roles
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData.Roles.Configurations
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData.Roles.Generations
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.VisualUi.OpeningPropertiesEditing.ModelData.Roles.Stats
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.VisualUi.Types.ExportToBimDepot
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.VisualUi.Types.ExportToBimDepot.ServiceTypes
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.Walls
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.XmlInfoClasses.FilterClasses
{
}

namespace MideLia.Revit.FramingExtensions4D.ConnectionOps
{
}

namespace MideLia.Revit.FramingExtensions4D.Doors
{
}

namespace MideLia.Revit.FramingExtensions4D.Enums
{
}

namespace MideLia.Revit.FramingExtensions4D.FilteringPanels.FiltersData
{
}

namespace MideLia.Revit.FramingExtensions4D.FilteringPanels.FiltersVM
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.CustomSettingsWindow
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.CustomSettingsWindow.GeomMatching
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.Elevations
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.Elevations.AddRemove
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.Elevations.Properties
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.EntryPointWindowRules
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.FinishSettings
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.HashMaker
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.HatchBuilder.ViewModel
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.Legend.ViewModel
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.Opennings.FrameOpenings
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.ConfigurationTrees
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.EnterImageTabs
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.RP.GetValueFromBeamProfile
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.RP.Templates
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.BasedOn
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Results
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Rules
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Rules.CentreLine
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Rules.CentreLine.PointBased
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.RefSettings
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.SmartDetailConfigSmartRelationships
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.Description.Pages
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules.Model.SubModel3D
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Views
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.XmlDataProviders
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.TaskPaneUserControls.SplitOptionPaneUI
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.TreeViewInfo
{
}

namespace MideLia.Revit.FramingExtensions4D.Forms.ViewModels
{
}

namespace MideLia.Revit.FramingExtensions4D.Frame.Beams
{
}

namespace MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening.Push
{
}

namespace MideLia.Revit.FramingExtensions4D.Frame.FrameExtentions
{
}

namespace MideLia.Revit.FramingExtensions4D.Frame.FramingTool
{
}

namespace MideLia.Revit.FramingExtensions4D.Frame.SheathingLayouts
{
}

namespace MideLia.Revit.FramingExtensions4D.Frame.SystemModels
{
}

namespace MideLia.Revit.FramingExtensions4D.Framing
{
}

namespace MideLia.Revit.FramingExtensions4D.Framing.Config
{
}

namespace MideLia.Revit.FramingExtensions4D.FramingDimensioning.Classes
{
}

namespace MideLia.Revit.FramingExtensions4D.FramingJoins.Configuration
{
}

namespace MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes.Properties
{
}

namespace MideLia.Revit.FramingExtensions4D.FramingModeling
{
}

namespace MideLia.Revit.FramingExtensions4D.FramingModeling.Managers
{
}

namespace MideLia.Revit.FramingExtensions4D.FramingTools
{
}

namespace MideLia.Revit.FramingExtensions4D.Graphics
{
}

namespace MideLia.Revit.FramingExtensions4D.Infrastructure
{
}

namespace MideLia.Revit.FramingExtensions4D.Infrastructure.Framing.DetailHelperClasses
{
}

namespace MideLia.Revit.FramingExtensions4D.Properties
{
}

namespace MideLia.Revit.FramingExtensions4D.Resources
{
}

namespace MideLia.Revit.FramingExtensions4D.Todo.Classes.Analyze.Structural.OpeningsInWall.FramingWallOpenning
{
}

namespace MideLia.Revit.FramingExtensions4D.Todo.Classes.Framing.Clashes.Nogging.Cold
{
}

namespace MideLia.Revit.FramingExtensions4D.Update
{
}

namespace MideLia.Revit.FramingExtensions4D.UserConfig.DetailsBlockData
{
}

namespace MideLia.Revit.FramingExtensions4D.Utils.DoubleConversion
{
}

namespace MideLia.Revit.FramingExtensions4D.VerticalFrame
{
}

namespace MideLia.Revit.FramingExtensions4D.ViewModels
{
}

namespace MideLia.Revit.FramingExtensions4D.WindowFramingTools.ToolsB
{
}

namespace MideLia.Revit.FramingExtensions4D.Windows
{
}

namespace MideLia.Revit.FramingExtensions4D.Windows.DefaultValues.Windows.TreeUserControls.MainTreeUserControls
{
}

namespace MideLia.Revit.Gables4D.Classes.Framing.Query.QueryIJoists
{
}

namespace MideLia.Revit.Global
{
}

namespace MideLia.Revit.Global.Families
{
}

namespace MideLia.Revit.LinearTransactions.Services
{
}

namespace MideLia.Revit.NewElementTools
{
}

namespace MideLia.Revit.Stairs.Plates.Forms.TreeViewInfo
{
}

namespace MideLia.Revit.Support
{
}

namespace MideLia.Revit.Transaction
{
}

namespace MideLia.Revit.UnitUtilities.Parameters.Services
{
}

namespace MideLia.Revit.UnitsUtil
{
}

namespace MideLia.Revit.ViewUtilities.Rules.Results
{
}

namespace MoreProcessor
{
}

namespace Tallenex.Revit.AC3DWrapper
{
}
