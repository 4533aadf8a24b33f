using System;
using System.Collections.Generic;
using System.Drawing;

namespace Dorrinex.Resources.Images
{
    /// <summary>
    /// Die Bildlisten der Anwendung. Die Bilder selbst fehlen: jede Liste hält leere Platzhalter, so viele, wie der Code anspricht.
    /// </summary>
    public static class ImageResources
    {
        private const int ImageCount = 1589;

        public static IEnumerable<Image> GetImages(string key)
        {
            int size = key != null && key.Length >= 2 && int.TryParse(key.Substring(key.Length - 2), out int s) ? s : 16;
            for (int i = 0; i < ImageCount; i++)
                yield return new Bitmap(size, size);
        }
    }

    public static class ApplicationImages
    {
        /// <summary>
        /// Bildschirmauflösung in Prozent von 96 dpi.
        /// </summary>
        public static int GetResolution()
        {
            using (var g = Graphics.FromHwnd(IntPtr.Zero))
                return (int)Math.Round(g.DpiX * 100 / 96);
        }
    }
}
