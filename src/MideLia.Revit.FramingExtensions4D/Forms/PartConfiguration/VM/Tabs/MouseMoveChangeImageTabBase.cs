/*
 * Base for tree configuration tabs that swap their 2D and 3D preview images when the mouse enters
 * or leaves an item. Subclasses set BaseImagePath and BaseImageName and then call
 * SetDefaultImages. GetBaseImagePath adjusts the folder from the global frame host type and the
 * steel tool flag. SetPrimaryImage and SetSecondaryImage write TabInnerImage and TabOutterImage.
 * The mouse commands pass the hovered item to MouseEnter, which picks image variants from its
 * display keys; MouseLeave restores the defaults.
 */
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.WPFStyles.Base;
using System;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using System.Xml.Serialization;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using MideLia.ElementExtentions;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs
{
    public class MouseMoveChangeImageTabBase : TreeViewTabProviderBase
    {
        /// <summary>
        /// Full folder path ending in a backslash, to which BaseImageName and a suffix are appended
        /// directly.
        /// </summary>
        public string BaseImagePath = "";

        public string BaseImageName = "";

        /// <summary>
        /// Produces BaseImageName + "_3D.png" and BaseImageName + "_2D.png" in the resolved folder.
        /// It must run after BaseImagePath and BaseImageName are set.
        /// </summary>
        public void SetDefaultImages()
        {
            SetSecondaryImage("");
            SetPrimaryImage("");
        }

        /// <summary>
        /// A non-blank parameter selects a variant, so "2" gives Name_3D_2.png; blank gives
        /// Name_3D.png.
        /// </summary>
        private void SetSecondaryImage(string parameter)
        {
            if (!string.IsNullOrWhiteSpace(parameter))
                TabOutterImage = GetBaseImagePath() + BaseImageName  + "_3D_" + parameter + ".png";
            else
                TabOutterImage = GetBaseImagePath()  + BaseImageName  +"_3D.png";
        }

        /// <summary>
        /// Replaces the Resources\Images part of BaseImagePath with a host-specific folder. A
        /// non-wall host gives ImagesFloorMetal for the steel tool, else ImagesFloorWood; a wall
        /// host gives ImagesM for the steel tool. Otherwise BaseImagePath is returned unchanged.
        /// Example: on a wall host without the steel tool, ...\Resources\Images\Tabs\T\ stays as
        /// is. On a wooden floor host it becomes ...\Resources\ImagesFloorWood\Tabs\T\. If
        /// BaseImagePath does not contain the searched text, Replace leaves it unchanged.
        /// </summary>
        private string GetBaseImagePath()
        {
            var img = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\Images";
            // Paths under NonSheathingParts search for the NonSheathingParts\Images folder
            // instead. A wall host without the steel tool falls through to the general checks,
            // which then return BaseImagePath unchanged.
            if (BaseImagePath.Contains("NonSheathingParts"))
            {
                img = "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" + "\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\Images";
                if (GLOBAL_STATE.FRAME_HOST_TYPE != Classes.DataClasses.FrameHostType.WallFrame)
                {
                    if (GLOBAL_STATE.IsSteelTool())
                        return BaseImagePath.Replace(img,
                            "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" +
                            "\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorMetal");
                   return BaseImagePath.Replace(img,
                            "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" +
                            "\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesFloorWood");
                }
                else
                {
                    if (GLOBAL_STATE.IsSteelTool())
                            return BaseImagePath.Replace(img,
                            "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" +
                            "\\Forms\\PartConfiguration\\Resources\\NonSheathingParts\\ImagesM");
                }
            }

            if (GLOBAL_STATE.FRAME_HOST_TYPE != Classes.DataClasses.FrameHostType.WallFrame)
            {
                if (GLOBAL_STATE.IsSteelTool())
                    return BaseImagePath.Replace(img,
                        "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" +
                        "\\Forms\\PartConfiguration\\Resources\\ImagesFloorMetal");
                return BaseImagePath.Replace(img,
                            "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" +
                            "\\Forms\\PartConfiguration\\Resources\\ImagesFloorWood");
            }
            else
            {
                if(GLOBAL_STATE.IsSteelTool())
                        return BaseImagePath.Replace(img,
                    "pack://application:,,,/MideLia.Revit.FramingExtensions4D;component" +
                    "\\Forms\\PartConfiguration\\Resources\\ImagesM");
            }

            return BaseImagePath;
        }

        /// <summary>
        /// Same naming as SetSecondaryImage but with _2D, written to TabInnerImage.
        /// </summary>
        private void SetPrimaryImage(string parameter)
        {
            if (!string.IsNullOrWhiteSpace(parameter))
                TabInnerImage = GetBaseImagePath() + BaseImageName  + "_2D_" + parameter + ".png";
            else
                TabInnerImage = GetBaseImagePath()  + BaseImageName  + "_2D.png";
        }

        /// <summary>
        /// Each command is created on first read of its property, unless one was assigned through
        /// the setter.
        /// </summary>
        private ICommand _mouseEnterCommand;

        /// <summary>
        /// XmlIgnore keeps the commands out of XML serialization, so after loading they are rebuilt
        /// lazily.
        /// </summary>
        [XmlIgnore]
        public ICommand MouseEnterCommand
        {
            get
            {
                if (_mouseEnterCommand == null)
                    _mouseEnterCommand = new RelayCommandWithRS(param =>

                        this.MouseEnter(param)

                        );
                return _mouseEnterCommand;
            }
            set
            {
                _mouseEnterCommand = value;
            }
        }

        private ICommand _mouseLeaveCommand;

        [XmlIgnore]
        public ICommand MouseLeaveCommand
        {
            get
            {
                if (_mouseLeaveCommand == null)
                    _mouseLeaveCommand = new RelayCommandWithRS(param =>

                        this.MouseLeave(param)

                        );
                return _mouseLeaveCommand;
            }
            set
            {
                _mouseLeaveCommand = value;
            }
        }

        /// <summary>
        /// Only a UiGroupCaption parameter changes the images; null or any other type leaves them
        /// as they are. A blank display key resets that image to its default, so a key from the
        /// previous hover does not linger. Exceptions are caught and dropped, so a failure leaves
        /// whatever image was last set.
        /// </summary>
        private void MouseEnter(object param)
        {

            try
            {
                if (param != null)
                {
                    var t = param as UiGroupCaption;
                    if (t != null)
                    {
                        if (!string.IsNullOrWhiteSpace(t.DisplayImage))
                            SetPrimaryImage(t.DisplayImage);
                        else
                            SetPrimaryImage("");

                        if (!string.IsNullOrWhiteSpace(t.DisplayImageSecondary))
                            SetSecondaryImage(t.DisplayImageSecondary);
                        else
                            SetSecondaryImage("");
                    }
                }
            }
            catch { }
        }


        /// <summary>
        /// Restores both images to the defaults regardless of the parameter.
        /// </summary>
        private void MouseLeave(object param)
        {
            SetDefaultImages();
        }

    }

}
