// Stands in for the host's API (Autodesk.Revit.Creation.Document): the document's creation calls, adding family
// instances (with location, symbol, level and host) and floors to the in-memory store.
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
    public class Document
    {
        private readonly DB.Document _document;

        internal Document(DB.Document document)
        {
            _document = document;
        }

        /// <summary>A point-based instance; hosted on a wall it faces the wall's exterior and sits at the given point.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType)
        {
            var instance = new FamilyInstance(Check(symbol), host, level, structuralType);
            instance.SetLocation(new LocationPoint(location, 0));
            if (host is Wall wall)
            {
                var facing = wall.Orientation;
                instance.SetOrientation(facing, facing.CrossProduct(XYZ.BasisZ));
                // The sill height is the insert's height above its level: setting it moves the insert up or down.
                double BaseElevation() => (_document.GetElement(instance.LevelId) as Level)?.Elevation ?? 0;
                var point = (LocationPoint)instance.Location;
                instance.AddParameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM, "Sill Height", ParameterType.Length, null,
                    BuiltInParameterGroup.PG_CONSTRAINTS, false,
                    () => point.Point.Z - BaseElevation(),
                    value => point.Point = new XYZ(point.Point.X, point.Point.Y, BaseElevation() + (double)value));
                // This stub gives Head Height only a getter, so setting it cannot move the insert.
                // In the host, setting a window's Head Height moves the window up or down.
                instance.AddParameter(BuiltInParameter.INSTANCE_HEAD_HEIGHT_PARAM, "Head Height", ParameterType.Length, null,
                    BuiltInParameterGroup.PG_CONSTRAINTS, true,
                    () => point.Point.Z - BaseElevation() + instance.Symbol.get_Parameter(BuiltInParameter.FAMILY_HEIGHT_PARAM).AsDouble());
            }
            return Add(instance);
        }

        /// <summary>A curve-driven instance (beam, brace) on the curve.</summary>
        public FamilyInstance NewFamilyInstance(Curve curve, FamilySymbol symbol, Level level, StructuralType structuralType)
        {
            var instance = new FamilyInstance(Check(symbol), null, level, structuralType);
            instance.SetLocation(new LocationCurve(curve));
            if (structuralType != StructuralType.NonStructural)
            {
                instance.AddParameter(BuiltInParameter.Z_JUSTIFICATION, "z Justification", ParameterType.Integer,
                    (int)(structuralType == StructuralType.Column ? ZJustification.Center : ZJustification.Top), BuiltInParameterGroup.PG_GEOMETRY);
                instance.AddParameter(BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE, "Cross-Section Rotation", ParameterType.Angle, 0.0,
                    BuiltInParameterGroup.PG_GEOMETRY);
            }
            if (structuralType == StructuralType.Beam || structuralType == StructuralType.Brace)
            {
                instance.AddParameter(BuiltInParameter.START_EXTENSION, "Start Extension", ParameterType.Length, 0.0, BuiltInParameterGroup.PG_CONSTRUCTION);
                instance.AddParameter(BuiltInParameter.END_EXTENSION, "End Extension", ParameterType.Length, 0.0, BuiltInParameterGroup.PG_CONSTRUCTION);
            }
            Add(instance);
            if (structuralType != StructuralType.NonStructural)
            {
                _document.AddElement(new AnalyticalModel(instance));
            }
            return instance;
        }

        /// <summary>A line-based detail instance owned by the view.</summary>
        public FamilyInstance NewFamilyInstance(Line line, FamilySymbol symbol, View specView)
        {
            var instance = new FamilyInstance(Check(symbol), null, null, StructuralType.NonStructural);
            instance.SetLocation(new LocationCurve(line));
            instance.OwnerViewId = specView.Id;
            return Add(instance);
        }

        public Floor NewFloor(CurveArray profile, FloorType floorType, Level level, bool structural)
        {
            if (profile == null || profile.IsEmpty)
            {
                throw new Exceptions.ArgumentException("The profile is empty.");
            }
            var floor = new Floor(_document, profile.Cast<Curve>().ToList(), floorType, level, structural);
            _document.AddElement(floor);
            return floor;
        }

        /// <summary>A roof over the closed footprint; each footprint curve becomes a model curve of the roof.</summary>
        public FootPrintRoof NewFootPrintRoof(CurveArray footPrint, Level level, RoofType roofType, out ModelCurveArray footPrintToModelCurvesMapping)
        {
            if (footPrint == null || footPrint.IsEmpty)
            {
                throw new Exceptions.ArgumentException("The footprint is empty.");
            }
            var roof = new FootPrintRoof(_document, roofType, level);
            footPrintToModelCurvesMapping = new ModelCurveArray();
            foreach (Curve curve in footPrint)
            {
                var modelCurve = new ModelCurve(_document, curve);
                _document.AddElement(modelCurve);
                roof.AddFootPrintCurve(modelCurve);
                footPrintToModelCurvesMapping.Append(modelCurve);
            }
            _document.AddElement(roof);
            return roof;
        }

        /// <summary>A model line on the sketch plane; the curve must lie in the plane.</summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            var plane = sketchPlane.GetPlane();
            foreach (var point in geometryCurve.Tessellate())
            {
                plane.Project(point, out _, out var distance);
                if (System.Math.Abs(distance) > 1e-6)
                {
                    throw new Exceptions.ArgumentException("The curve does not lie in the sketch plane.");
                }
            }
            var modelCurve = new ModelCurve(_document, geometryCurve) { SketchPlane = sketchPlane };
            _document.AddElement(modelCurve);
            return modelCurve;
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references)
        {
            var dimensionType = _document.GetElementsOfType(typeof(DimensionType)).Cast<DimensionType>().FirstOrDefault();
            return NewDimension(view, line, references, dimensionType);
        }

        public Dimension NewDimension(View view, Line line, ReferenceArray references, DimensionType dimensionType)
        {
            if (references == null || references.Size < 2)
            {
                throw new Exceptions.ArgumentException("A dimension needs at least two references.");
            }
            var dimension = new Dimension(_document, view, line, references, dimensionType);
            _document.AddElement(dimension);
            return dimension;
        }

        private FamilySymbol Check(FamilySymbol symbol)
        {
            if (symbol == null)
            {
                throw new Exceptions.ArgumentNullException(nameof(symbol));
            }
            if (!symbol.IsActive)
            {
                throw new Exceptions.ArgumentException("The symbol is not active.");
            }
            return symbol;
        }

        private FamilyInstance Add(FamilyInstance instance)
        {
            _document.AddElement(instance);
            return instance;
        }
    }
}
