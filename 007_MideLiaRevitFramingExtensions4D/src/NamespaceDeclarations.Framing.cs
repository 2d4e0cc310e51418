// Namespaces that the framing files (Classes/Framing, Classes/Utils) import with a using line but from which
// none of them uses a type: declared here with no types, so those using lines stand.

namespace GongSolutions.Wpf.DragDrop.Context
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


namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Items
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.GlobalConstants.GlobalParameters.OpeningProfileParameters
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Header
{
}

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Settings
{
}

namespace MideLia.Revit.FramingExtensions4D.Frame.Beams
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

namespace MideLia.Revit.Support
{
}

namespace MideLia.Revit.UnitUtilities.Parameters.Services
{
}

namespace MideLia.Revit.UnitsUtil
{
}

namespace CommonLibraryUnitType1
{
}

namespace ConversionFactors
{
}

namespace DefaultTemplatesExtentions
{
}

namespace ExtensionMethods
{
}

namespace MoreProcessor
{
}
