/*
 * Defines twenty tab view-models for the smart-details configuration window, all derived from
 * MouseMoveChangeImageTabBase and grouped into five families of four: line end faces, line
 * vertical side faces, line side faces, line top/bottom faces and point based. Each constructor
 * runs the base constructor first and then sets two or three inherited properties: a TAG string, a
 * pack URI in TabInnerImage, and, for variants 2 to 4 only, a DisplayName built from a localized
 * label plus the variant number. All four classes in a family point at the same image file. No
 * class keeps its own state beyond those inherited properties, and every RefreshTabImages body is
 * empty.
 */
using Ac.Mui;
using Localization = Ac.Mui.Localization;
using MideLia.Common;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.SmartDetailConfigSmartRelationships;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Views;
using iw2dDetailForms.ViewModels;
using Prism.Events;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /* Relationships */

    #region Relationships DETAIL PROVIDERS
    /*************************************LINE END FACES*************************************/
    public class LineEndFacesTab : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Binds the Win32 GDI DeleteObject export, which frees a GDI object handle such as an
        /// HBITMAP and returns false when the handle is not a valid GDI object; every class below
        /// declares its own identical static binding.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Runs the base constructor before assigning TAG and TabInnerImage, so these values
        /// overwrite anything the base sets for them; DisplayName is not touched here, so the first
        /// tab of each family keeps whatever the base gives it.
        /// </summary>
        public LineEndFacesTab() : base()
        {
            // Each TAG in this file is a distinct literal, so anything that looks tabs up by TAG
            // can tell all twenty classes apart.
            this.TAG = "LineEndFacesTab";
            // The pack URI points at a resource compiled into the
            // MideLia.Revit.FramingExtensions4D assembly, so the image must stay in the project
            // with a Resource build action under this exact path. Renaming the assembly or moving
            // the file changes the URI.
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png";
        }

        /// <summary>
        /// Has an empty body, so the settings argument is never read and the tab image stays the
        /// one assigned in the constructor.
        /// </summary>
        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    /// <summary>
    /// Priority-2 variant of the line end faces tab; it differs from the first tab only in its TAG
    /// and in setting a numbered DisplayName.
    /// </summary>
    public class LineEndFacesTab2 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public LineEndFacesTab2() : base()
        {
            // The label is the string returned for key "labelDetailPriority", with " 2" appended
            // by plain concatenation; if the lookup returns "Detail Priority", the tab shows
            // "Detail Priority 2". The same pattern with " 3" and " 4" produces the other
            // variants' names.
            this.TAG = "LineEndFacesTab2"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
            // Uses the same image URI as LineEndFacesTab, so all four line end faces tabs show one
            // picture.
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineEndFacesTab3 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Same shape as the priority-2 constructor; only the TAG suffix and the number appended to
        /// the label change.
        /// </summary>
        public LineEndFacesTab3() : base()
        {
            this.TAG = "LineEndFacesTab3"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineEndFacesTab4 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Fourth and last line end faces variant, labelled with " 4".
        /// </summary>
        public LineEndFacesTab4() : base()
        {
            this.TAG = "LineEndFacesTab4"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedEndFacesTree_Tab1_2D_X.png";
        }

        /// <summary>
        /// Empty like the others, so refreshing with new settings changes nothing on this tab.
        /// </summary>
        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {

        }
    }
    /*************************************END LINE END FACES*************************************/

    /*************************************VERTICAL SIDE FACES*************************************/
    public class LineVerticalSideFacesTab : MouseMoveChangeImageTabBase
    {
        /// <summary>
        /// Same GDI binding as in the line end faces classes, repeated per class because each class
        /// declares its own static extern.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Opens the vertical side faces family, which follows the same pattern as the end faces
        /// family but uses its own image.
        /// </summary>
        public LineVerticalSideFacesTab() : base()
        {
            this.TAG = "LineVerticalSideFacesTab";
            // All four vertical side faces tabs share this
            // LineBasedVerticalSideFaces_Tab1_2D_X.png resource, so it must be present under this
            // path with a Resource build action, as the note above the end faces URI describes.
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedVerticalSideFaces_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineVerticalSideFacesTab2 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public LineVerticalSideFacesTab2() : base()
        {
            // Label follows the same concatenation rule, giving the localized priority text
            // followed by " 2".
            this.TAG = "LineVerticalSideFacesTab2"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedVerticalSideFaces_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineVerticalSideFacesTab3 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public LineVerticalSideFacesTab3() : base()
        {
            this.TAG = "LineVerticalSideFacesTab3"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedVerticalSideFaces_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineVerticalSideFacesTab4 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Last vertical side faces variant; its TAG and label both carry the number 4.
        /// </summary>
        public LineVerticalSideFacesTab4() : base()
        {
            this.TAG = "LineVerticalSideFacesTab4"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedVerticalSideFaces_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {

        }
    }
    /*************************************END VERTICAL SIDE FACES*************************************/

    /*************************************SIDE FACES*************************************/
    public class LineSideFacesTabProvider : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// First side faces tab; note the class is named LineSideFacesTabProvider while its TAG is
        /// "LineSideFacesTab", so code matching on TAG must use the TAG literal, not the class
        /// name.
        /// </summary>
        public LineSideFacesTabProvider() : base()
        {
            this.TAG = "LineSideFacesTab";
            // Image shared by all four side faces tabs; its file name differs from the vertical
            // side faces image, so the two families show different pictures.
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedSideFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineSideFacesTab2 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public LineSideFacesTab2() : base()
        {
            // Variant TAGs in this family use the "LineSideFacesTab" stem plus a number, matching
            // the first tab's TAG rather than its class name.
            this.TAG = "LineSideFacesTab2"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedSideFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineSideFacesTab3 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public LineSideFacesTab3() : base()
        {
            this.TAG = "LineSideFacesTab3"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedSideFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineSideFacesTab4 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Fourth side faces variant, built the same way with " 4" appended to the label.
        /// </summary>
        public LineSideFacesTab4() : base()
        {
            this.TAG = "LineSideFacesTab4"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedSideFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }
    /*************************************END SIDE FACES*************************************/

    /*************************************TOP BOTTOM FACES*************************************/
    public class LineTopBottomBasedTab : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Opens the top/bottom faces family; the first tab again sets no DisplayName and relies on
        /// the base for it.
        /// </summary>
        public LineTopBottomBasedTab() : base()
        {
            this.TAG = "LineTopBottomBasedTab";
            // Shared by the four top/bottom tabs; changing this path in one class and not the
            // others would make the variants show different images.
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineTopBottomBasedTab2 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public LineTopBottomBasedTab2() : base()
        {
            // Priority-2 top/bottom variant; TAG and label suffix both end in 2.
            this.TAG = "LineTopBottomBasedTab2"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineTopBottomBasedTab3 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public LineTopBottomBasedTab3() : base()
        {
            this.TAG = "LineTopBottomBasedTab3"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class LineTopBottomBasedTab4 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Fourth top/bottom variant, following the same constructor order of base call, then TAG
        /// and DisplayName, then image.
        /// </summary>
        public LineTopBottomBasedTab4() : base()
        {
            this.TAG = "LineTopBottomBasedTab4"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\LineBasedTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }
    /*************************************END TOP BOTTOM FACES*************************************/

    /*************************************POINT BASED*************************************/
    public class PointBasedTabProvider : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Opens the point based family, whose first class is named PointBasedTabProvider.
        /// </summary>
        public PointBasedTabProvider() : base()
        {
            // This TAG is "PointBased" with no "Tab" suffix, while the variants below use
            // "PointBasedTab2" to "PointBasedTab4", so the first tab's TAG does not follow its
            // siblings' naming.
            this.TAG = "PointBased";
            // All four point based tabs use PointTopBottomFacesTree_Tab1_2D_X.png, a resource
            // separate from the line-based top/bottom image above.
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class PointBasedTab2 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public PointBasedTab2() : base()
        {
            // Priority-2 point based variant, labelled with the localized text plus " 2".
            this.TAG = "PointBasedTab2"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 2";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class PointBasedTab3 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        public PointBasedTab3() : base()
        {
            this.TAG = "PointBasedTab3"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 3";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointTopBottomFacesTree_Tab1_2D_X.png";
        }

        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }

    public class PointBasedTab4 : MouseMoveChangeImageTabBase
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        /// <summary>
        /// Last class in the file; same pattern, with TAG "PointBasedTab4" and " 4" appended to the
        /// label.
        /// </summary>
        public PointBasedTab4() : base()
        {
            this.TAG = "PointBasedTab4"; this.DisplayName = Localization.GetString("labelDetailPriority", "Detail Priority") + " 4";
            this.TabInnerImage = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tabs\\PointTopBottomFacesTree_Tab1_2D_X.png";
        }

        /// <summary>
        /// Empty like every RefreshTabImages here, so the image set in the constructor is the only
        /// one this tab ever gets from this class.
        /// </summary>
        public void RefreshTabImages(SmartDetailsConfiguration settings)
        {
        }
    }
    #endregion //Relationships DETAIL PROVIDERS
}
