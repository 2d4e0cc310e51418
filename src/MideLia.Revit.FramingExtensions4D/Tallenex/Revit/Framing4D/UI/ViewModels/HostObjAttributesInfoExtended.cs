/*
 * Extends the host-type info base with the Revit host type, a curtain-wall core-layer flag and a
 * small preview image. The constructor asks the type for a 256x256 GDI bitmap, converts it to a
 * 32x32 WPF BitmapSource and frees the GDI handle through gdi32. IsCurtainWallSettingsVisible
 * shows the curtain wall settings only when the host is a WallType of curtain kind. Of the
 * properties shown here, only the core-layer flag is left for XML serialization.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.FrameHost.HostObjAttributes;
using Autodesk.Revit.DB;

namespace Tallenex.Revit.Framing4D.UI.ViewModels
{
    public class HostObjAttributesInfoExtended : HostObjAttributesInfoBase
    {
        // Held as object so the class loads where the WPF assemblies are missing (the host stand-in).
        private object _previewImage;
        private bool _curtainWallCenterlineIsInCoreLayer;
        private HostObjAttributes _frameHostType;

        /// <summary>
        /// GetHbitmap hands back a GDI bitmap handle that the managed Bitmap does not own, so it
        /// must be released with DeleteObject.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(System.IntPtr hObject);

        [XmlIgnore]
        public BitmapSource PreviewImage
        {
            // Returns null when the type gave no preview.
            get { return (BitmapSource)_previewImage; }
            set { _previewImage = value; }
        }

        public HostObjAttributesInfoExtended()
        {
        }

        [XmlIgnore]
        public HostObjAttributes FrameHostType
        {
            get { return _frameHostType; }
            set { _frameHostType = value; }
        }

        [XmlIgnore]
        public Visibility IsCurtainWallSettingsVisible
        {
            get
            {
                // Any non-wall host, or a null FrameHostType, collapses the settings.
                if (FrameHostType is WallType wallType &&
                    wallType.Kind == WallKind.Curtain)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
        public bool CurtainWallCenterlineIsInCoreLayer
        {
            get { return _curtainWallCenterlineIsInCoreLayer; }
            set { _curtainWallCenterlineIsInCoreLayer = value; }
        }

        public HostObjAttributesInfoExtended(HostObjAttributes frameHostType,
            bool curtainWallCenterlineIsInCoreLayer)
            : base(frameHostType)
        {
            _curtainWallCenterlineIsInCoreLayer = curtainWallCenterlineIsInCoreLayer;
            FrameHostType = frameHostType;
            Bitmap previewImage = frameHostType.GetPreviewImage(new System.Drawing.Size(256, 256));
            // With no preview, _previewImage stays null.
            if (previewImage != null)
            {
                System.IntPtr hBitmap = previewImage.GetHbitmap();
                try
                {
                    // A zero palette handle and an empty rect take the whole bitmap, which is
                    // scaled down from 256x256 to 32x32.
                    this._previewImage = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, new System.IntPtr(), System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromWidthAndHeight(32, 32));
                }
                finally
                {
                    // Runs even if the conversion throws, so the GDI handle is freed on every
                    // path.
                    DeleteObject(hBitmap);
                }
            }
        }
    }
}
