using System.Drawing;
using System.IO;

namespace MideLia.CncWood.Properties
{
    /// <summary>
    /// The button images of the CNC tools. Each is read from Resources/CncWood/&lt;name&gt;.png beside
    /// the assembly; when the file is not there, an empty (transparent) image of the image's size
    /// stands in, so the button still has an image.
    /// </summary>
    public static class Resources
    {
        public static Bitmap cnc32 => Load("cnc32", 32);

        public static Bitmap cnc16 => Load("cnc16", 16);

        /// <summary>
        /// The badge drawn over the large button image when an update is recommended.
        /// </summary>
        public static Bitmap recommendedupdate32 => Load("recommendedupdate32", 32);

        private static Bitmap Load(string name, int size)
        {
            var location = typeof(Resources).Assembly.Location;
            var folder = string.IsNullOrEmpty(location) ? "" : Path.GetDirectoryName(location);
            var path = Path.Combine(folder ?? "", "Resources", "CncWood", name + ".png");
            if (File.Exists(path))
            {
                using (var image = Image.FromFile(path))
                {
                    return new Bitmap(image);
                }
            }

            return new Bitmap(size, size);
        }
    }
}
