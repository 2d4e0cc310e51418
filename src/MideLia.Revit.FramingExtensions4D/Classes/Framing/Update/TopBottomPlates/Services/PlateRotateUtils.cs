/*
 * Turns a newly created top or bottom plate beam into the orientation its join item asks for. The
 * beam counts as a vertical stud when its location line is collinear with the frame's
 * bottom-to-top vector. Vertical beams are turned to face the outside of the frame, or are rotated
 * by the stud updater when Rotate90 is set. Other beams are rotated by parameter, with Rotate180
 * passed through in both cases. A null beam does nothing, and any exception is swallowed, leaving
 * the beam as it was at the moment of failure.
 */
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using static MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Geometry;
using MideLia.GeometryAnalyzer;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Serialization.FramingJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Frame;
using ItemInJoinVm = MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel.ItemInJoinVm;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services
{
    public static class PlateRotateUtils
    {
        public static void RotateTopBottomPlate(WallFramingManager frameManager, ItemInJoinVm item, FamilyInstance beam, CreateBeamSettings settings, FrameVectorBase fv, bool isTop = true)
        {
            try
            {
                if (beam != null)
                {
                    var vectorOfPieceLine = beam.GetVectorOfElementLocationLine();

                    var horOfFrame = fv.BottomToTop;

                    var isVerticalStud = VectorUtils.IsCollinearVectors(horOfFrame, vectorOfPieceLine);
                    if (isVerticalStud)
                    {
                        if (!item.Rotate90)
                        {
                            // isTop decides which side of the frame counts as outside for the
                            // facing rotation.
                            CommonTypeInfoBase.RotateStudLikeElementToFaceOutsideOfFrame(beam, isTop, vectorOfPieceLine, fv, settings);
                        }
                        else
                        {
                            // Rotate90 on a vertical member goes through the stud updater with the
                            // item's settings instead of the facing rule.
                            StudCreatorUpdaterBase.Rotate(frameManager, beam, null, item);
                        }
                    }
                    else if (item.Rotate90 == false)
                    {
                        CommonTypeInfoBase.RotateBeamByParameter(settings, beam, item.Rotate180, false);
                    }
                    else
                    {
                        // Rotate90 on a non-vertical beam uses the dedicated 90-degree parameter
                        // rotation, and Rotate180 is still applied.
                        CommonTypeInfoBase.RotateBeamByParameterToRotate90Possition(settings, beam, item.Rotate180);
                    }
                }
                
            }
            catch
            {
            }
        }
    }
}
