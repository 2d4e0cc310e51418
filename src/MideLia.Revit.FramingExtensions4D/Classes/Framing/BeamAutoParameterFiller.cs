/*
 * Fills formula-driven parameters on framing members. Each element is classified by its "Usage"
 * parameter, matched exactly or by substring, or by its Revit structural usage. Plates and studs
 * then go to wood-specific or general formula calculators depending on the global tool mode, and
 * their virtual parameters are persisted afterwards. The batch overloads first set the rotate-180
 * flag on studs, on members facing the wall normal and on plates, by comparing each facing
 * orientation with the frame's vectors; only then do they run formulas per beam. Every entry point
 * catches and discards exceptions, so a failure silently ends the remaining work for that call.
 */
using System;
using MideLia.CollectionExtensions;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.FormulaManager;
    using Geometry;
    using Revit.FramingExtensions4D.Classes.Mark;
    using Revit.FramingExtensions4D.Classes.Services.GetFrameElement;

    public static class BeamAutoParameterFiller
    {
        /// <summary>
        /// The plate test runs first and returns, so an element passing both the plate and stud
        /// tests is only processed as a plate. In wood mode the calculators get the frame and its
        /// current layer width. Otherwise `AutoFormulaManager` works from the element alone.
        /// `calculateEnds` limits which ends are recalculated. `isCurrentFrameUpdate` decides
        /// whether the results are persisted.
        /// </summary>
        public static void AutoCalculateFormulas(Element beam, TotalFrame frame, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both,
            bool isCurrentFrameUpdate = true)
        {
            try
            {
                if (beam != null)
                {
                    if (BeamCreator.IsPlateForFormulas(beam))
                    {
                        if (GLOBAL_STATE.IsWoodTool())
                        {
                            // With no frame, plate length adjustment defaults to on; with a frame
                            // it follows the frame's RecalculateVConnections setting.
                            var adjustPlateLength = true;
                            if (frame != null)
                            {
                                adjustPlateLength = frame.CommonWallFrameInfo.ToolsSettings.RecalculateVConnections;
                            }

                            // A null frame passes a null layer width, so the calculator must cope
                            // without frame data.
                            IBeamFormulaCalculator calculatePlateApplicator = new WoodPlateAutoFormulaManager(
                                frame?.GetCurrentLayerWidth(), adjustPlateLength, frame);
                            calculatePlateApplicator.Calculate(beam, calculateEnds);
                        }
                        else
                        {
                            var calculator = new AutoFormulaManager();
                            calculator.CalculatePlate(beam, calculateEnds);
                        }

                        if (isCurrentFrameUpdate)
                        {
                            // Persisting comes after the calculation so the stored virtual
                            // parameters reflect the values just computed.
                            VirtualParameterFactory.Create().PersistVirtualParameters(beam);
                        }

                        // Returning here keeps a plate from also running through the stud branch
                        // below.
                        return;
                    }

                    if (BeamCreator.IsStudForFormulas(beam))
                    {
                        if (GLOBAL_STATE.IsWoodTool())
                        {
                            IBeamFormulaCalculator calculatePlateApplicator = new WoodStudAutoFormulaManager(frame,
                                frame?.GetCurrentLayerWidth());
                            calculatePlateApplicator.Calculate(beam, calculateEnds);
                        }
                        else
                        {
                            var calculator = new AutoFormulaManager();
                            calculator.CalculateStud(beam, calculateEnds);
                        }

                        if (isCurrentFrameUpdate)
                        {
                            VirtualParameterFactory.Create().PersistVirtualParameters(beam);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reads "Usage" from the instance or its type through ParameterUtils; the other
        /// classifiers all build on this string.
        /// </summary>
        public static string GetBeamUsage(this Element beam)
        {
            var result = ParameterUtils.GetParameterValueInstaceOrTypeAsStringNotNullable(beam, "Usage");

            return result;
        }

        /// <summary>
        /// The match is exact and case-sensitive, so "plate" or "Top Plate" fail here but pass
        /// IsPlateByContains.
        /// </summary>
        public static bool IsPlate(Element beam)
        {
            var buttomBeamUsage = GetBeamUsage(beam);

            return buttomBeamUsage == "Plate" || buttomBeamUsage == "Brace" || buttomBeamUsage == "Bridging";
        }

        public static bool IsStud(Element beam)
        {
            return GetBeamUsage(beam) == "Stud";
        }

        /// <summary>
        /// A girder structural usage wins before any text check. Otherwise the lowercased usage is
        /// searched for substrings: "Top Plate" becomes "top plate", contains "plate", and returns
        /// true. "Rim Joist" is also a plate here.
        /// </summary>
        public static bool IsPlateByContains(Element beam)
        {
            var buttomBeamUsage = GetBeamUsage(beam).ToLower();
            
            if (beam is FamilyInstance
                && (beam as FamilyInstance).StructuralUsage == Autodesk.Revit.DB.Structure.StructuralInstanceUsage.Girder)
            {
                return true;
            }

            var result = buttomBeamUsage.Contains("plate") 
                         || buttomBeamUsage.Contains("brace") 
                         || buttomBeamUsage.Contains("bridging")
                || buttomBeamUsage.Contains("rim joist")
                || buttomBeamUsage.Contains("girder") || buttomBeamUsage.Contains("board");

            return result;
        }

        /// <summary>
        /// A joist structural usage returns true at once. In the text check, "rim joist" is carved
        /// out of the joist test so rim joists stay plates. For example, "Floor Joist" gives true,
        /// while "Rim Joist" fails the joist clause and has no stud, column or post, so it gives
        /// false.
        /// </summary>
        public static bool IsStudByContains(Element beam)
        {
            if (beam is FamilyInstance
                && (beam as FamilyInstance).StructuralUsage == Autodesk.Revit.DB.Structure.StructuralInstanceUsage.Joist)
            {
                return true;
            }

            var usageValue = GetBeamUsage(beam).ToLower();
            var result = usageValue.Contains("stud")
                         || (!usageValue.Contains("rim joist") && usageValue.Contains("joist"))
                         || usageValue.Contains("column") || usageValue.Contains("post");

            return result;
        }

        /// <summary>
        /// Case-insensitive exact comparison, so "LOG" matches but "log wall" does not.
        /// </summary>
        public static bool IsLog(Element beam)
        {
            return GetBeamUsage(beam)?.ToLower() == "log";
        }

        /// <summary>
        /// Truss variant: only the exact usages "Plate" and "Stud" are handled, both ends always.
        /// Any other value, including "Brace", leaves the element untouched.
        /// </summary>
        public static void AutoCalculateFormulasTruss(Element beam)
        {
            try
            {
                if (beam != null)
                {
                    var buttomBeamUsage =
                        ParameterUtils.GetParameterValueInstaceOrTypeAsStringNotNullable(beam, "Usage");

                    switch (buttomBeamUsage)
                    {
                        case "Plate":
                            {
                                var calculator = new AutoFormulaManagerTruss();
                                calculator.CalculatePlate(beam, CalculateFormulasForEnds.Both);
                                break;
                            }
                        case "Stud":
                            {
                                var calculator = new AutoFormulaManagerTruss();
                                calculator.CalculateStud(beam, CalculateFormulasForEnds.Both);
                                break;
                            }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        internal static void AutoCalculateFormulas(TotalFrame totalWallFrame, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                var totalFrameBeams = totalWallFrame.GetAllFrameBeams(doc);
                // The frame's start-to-end direction is passed as the left-to-right direction for
                // the batch run over every frame beam.
                AutoCalculateFormulas(doc, totalWallFrame, totalFrameBeams,
                    totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Rotation flags are set before the mode check, so they are updated even when formulas are
        /// skipped. Outside steel mode, formulas run only when the frame's
        /// EnableFormulasForWoodElements is exactly true. A null frame or missing settings
        /// therefore skip them.
        /// </summary>
        public static void AutoCalculateFormulas(Autodesk.Revit.DB.Document doc, TotalFrame frame,
            List<FamilyInstance> beams, XYZ frameLeftToRightDir, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both
            , bool setStudRotated = true
            )
        {
            try
            {
                if(setStudRotated)
                {
                    SetStudRotated(beams, frame, doc);
                }
                
                if(!GLOBAL_STATE.IsSteelTool() && frame?.CommonWallFrameInfo?.ToolsSettings?.EnableFormulasForWoodElements != true)
                {
                    return;
                }

                foreach (var item in beams)
                {
                    AutoCalculateFormulas(item, frame, calculateEnds);
                }
            }
            catch
            {
                // ignored
            }
        }
        
        
        /// <summary>
        /// Sorts the frame's members into three groups and writes the rotate-180 flag on each.
        /// Studs are judged left-right, members facing the wall normal external-internal, and
        /// remaining plates top-down. Each group gets both true and false assignments, so stale
        /// flags are cleared. Nothing is changed when rotation is already driven by custom joins.
        /// </summary>
        private static void SetStudRotated(List<FamilyInstance> beams, TotalFrame frame, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                if(BeamCreator.SetRotate180ParameterFromCustomJoins)
                    return;
                
                var fv = frame.CommonWallFrameInfo.FrameV;
                // The result flips which left-right facing counts as rotated for studs below.
                var frameStartsFromBottomToTop = frame.Get180();

                // Starts from every StudType value and drops bracing and additional-element types,
                // so those members are never in the groups below.
                var studTypes = ((StudType[])Enum.GetValues(typeof(StudType))).ToList();
                studTypes.RemoveAll(x => x == StudType.BracingStud
                                         || x == StudType.BracingGroupStud
                                         || x == StudType.HorAdditionalElementStud
                                         || x == StudType.VerAdditionalElementStud);
                var elements = frame.GetBeams(doc, studTypes);

                // Top/bottom plates laid along the frame's vertical axis, in either sense, are
                // excluded from both the stud and plate groups.
                var verticalPlateBeams = (from x in frame.GetAllTopBottomPlateBeams(doc)
                    where LocationUtils.GetVectorOfElementLocationCurve(x).IsVectorsEqualAnySide(fv.BottomToTop)
                    select x).ToList();
                
                // Stud candidates are the remaining members facing along the left-right axis in
                // either direction; the next step picks the rotated sense.
                var studs = elements.Where(x => verticalPlateBeams.All(vp => x.Id != vp.Id)).ToList().FindAll(x =>
                    x.FacingOrientation.IsVectorsEqualAnySide(fv.LeftToRight));

                //left-right rotation
                var rotated = new List<FamilyInstance>();

                // If the frame does not start bottom-to-top, a stud facing exactly LeftToRight is
                // rotated. Otherwise the stud facing the negated LeftToRight is. A stud facing the
                // other way gets false in each case.
                if (!frameStartsFromBottomToTop)
                {
                    rotated = studs.FindAll(x => x.FacingOrientation.IsVectorsEqual(fv.LeftToRight));
                }
                else
                {
                    rotated = studs.FindAll(
                        x => x.FacingOrientation.IsVectorsEqual(fv.LeftToRight.Negate()));
                }

                rotated.ForEach(x => { BeamCreator.SetIsRotated180(x, true); });
                studs.FindAll(x => rotated.All(y => y.Id != x.Id))
                    .ForEach(z => { BeamCreator.SetIsRotated180(z, false); });

                // Members facing along the wall normal in either sense. Only those facing exactly
                // along Normal are flagged as rotated.
                var rotatedToExternalInternal = elements.FindAll(x => x.FacingOrientation.IsVectorsEqualAnySide(fv.Normal));
                var rotatedToExternalInternalRotated180 = rotatedToExternalInternal
                    .FindAll(x => x.FacingOrientation.IsVectorsEqual(fv.Normal));

                //external-internal rotation
                rotatedToExternalInternalRotated180.ForEach(x => { BeamCreator.SetIsRotated180(x, true); });
                rotatedToExternalInternal.Where(x => rotatedToExternalInternalRotated180.All(r => r.Id != x.Id))
                    .ForEachExt(x => { BeamCreator.SetIsRotated180(x, false); });

                //top-down rotation
                var plates = elements.FindAll(x =>
                    studs.All(stud => stud.Id != x.Id)
                    && rotatedToExternalInternal.All(external => external.Id != x.Id)
                    && verticalPlateBeams.All(vp => vp.Id != x.Id));

                // By default a plate facing downward counts as rotated; in the wood tool the
                // vector is flipped back so upward-facing plates are rotated instead.
                var plateRotated180Vector = fv.BottomToTop.Negate();

                if (GLOBAL_STATE.IsWoodTool())
                {
                    plateRotated180Vector = plateRotated180Vector.Negate();
                }

                var rotatedPlates = plates.FindAll(plate =>
                    plate.FacingOrientation.IsVectorPointingToSide(plateRotated180Vector));
                rotatedPlates.ForEach(x => { BeamCreator.SetIsRotated180(x, true); });
                plates.FindAll(x => rotatedPlates.All(y => y.Id != x.Id))
                    .ForEach(z => { BeamCreator.SetIsRotated180(z, false); });
            }
            catch
            {
                // ignored
            }
        }

        internal static void AutoCalculateFormulasIfNeeded(FamilyInstance additionalElement,
            XYZ frameStartToEndDir, TotalFrame frame, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                // A single element is wrapped in a list so it shares the
                // regenerate-calculate-regenerate sequence of the list overload.
                AutoCalculateFormulasIfNeeded(new List<FamilyInstance> { additionalElement }, frameStartToEndDir, frame, doc);
            }
            catch
            {
                // ignored
            }
        }

        internal static void AutoCalculateFormulasIfNeeded(List<FamilyInstance> additionalElements,
            XYZ frameStartToEndDir, TotalFrame frame, Autodesk.Revit.DB.Document doc)
        {
            try
            {
                // Regenerating before the run makes the location and facing reads use current
                // geometry, and regenerating after applies the written parameters. An empty list
                // throws at First() and is swallowed, so nothing runs.
                additionalElements.First().Document.RegenerateDocument();
                AutoCalculateFormulas(doc, frame, additionalElements, frameStartToEndDir);
                additionalElements.First().Document.RegenerateDocument();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// True for stud-like or column elements. Otherwise true only when the usage is blank or
        /// whitespace, so untagged elements are treated as studs.
        /// </summary>
        public static bool IsStudByContainsOrEmptyUsage(Element element)
        {
            if (!IsStudByContainsOrColumn(element))
            {
                var usageValue = GetBeamUsage(element);
                return string.IsNullOrWhiteSpace(usageValue);
            }

            return true;
        }

        /// <summary>
        /// Column structural usage returns true first. Otherwise the stud substring rules apply, or
        /// a category id equal to -2001330.
        /// </summary>
        public static bool IsStudByContainsOrColumn(Element element)
        {
            if (element is FamilyInstance
                && (element as FamilyInstance).StructuralUsage ==
                Autodesk.Revit.DB.Structure.StructuralInstanceUsage.Column)
            {
                return true;
            }

            return IsStudByContains(element) || element?.Category?.Id.IntegerValue == -2001330;
        }
    }
}
