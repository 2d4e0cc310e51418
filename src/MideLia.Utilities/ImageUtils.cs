using System.Drawing;
using System.Drawing.Drawing2D;

namespace MideLia.Utilities
{
    public static class ImageUtils
    {
        /// <summary>
        /// Draws overlay (e.g. an "update available" badge) onto the bottom-right corner of image,
        /// scaled to half of image's size. image is replaced by a new bitmap holding the result;
        /// the original image object is not changed.
        /// </summary>
        public static void AddUpdateImage(ref Image image, Image overlay)
        {
            if (image == null || overlay == null)
            {
                return;
            }

            var result = new Bitmap(image.Width, image.Height);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, image.Width, image.Height);

                var width = image.Width / 2;
                var height = image.Height / 2;
                graphics.DrawImage(overlay, image.Width - width, image.Height - height, width, height);
            }

            image = result;
        }
    }
}
