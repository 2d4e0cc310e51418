/*
 * Holds the data for one tree node: display name, image, preview image, visibility flag and tag.
 * The constructor sets all of these except visibility, which starts true.
 */
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Properties are plain get/set pairs and the class does not implement INotifyPropertyChanged,
    /// so setting them raises no change event.
    /// </summary>
    public class TreeNodeInfoVM
    {
        

        private string _displayName; //наименование

        private string _resourceImage;

        private string _previewResourceImage;

        
        public string PreviewResourceImage
        {
            get { return _previewResourceImage; }
            set { _previewResourceImage = value; }

        }
       


        private bool _isVisible = true;
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public string ResourceImage
        {
            get { return _resourceImage; }
            set { _resourceImage = value; }
        }



        /// <summary>
        /// This is a public field rather than a property; its empty default is replaced by whatever
        /// the constructor receives.
        /// </summary>
        public string TAG = "";

        public TreeNodeInfoVM(string name, string imageResource, string tag, string previewImageResource)
        {
            _displayName = name;
            _resourceImage = imageResource;
            TAG = tag;
            _previewResourceImage = previewImageResource;

        }

         

    }
}
