using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MideLia.Revit.MenuBuilder
{
    /// <summary>
    /// Picture helpers for ribbon buttons.
    /// </summary>
    public static class ImageUtils
    {
        /// <summary>
        /// Draws a badge (e.g. "update available") into the bottom right corner of a button
        /// picture, at half the picture's size. The picture is replaced by a new bitmap of the
        /// same size, so the original (often a shared resource) is not changed.
        /// </summary>
        public static void AddUpdateImage(ref Image image, Image badge)
        {
            if (image == null)
            {
                throw new ArgumentNullException(nameof(image));
            }
            if (badge == null)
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
                graphics.DrawImage(badge, image.Width - width, image.Height - height, width, height);
            }
            image = result;
        }
    }
}
