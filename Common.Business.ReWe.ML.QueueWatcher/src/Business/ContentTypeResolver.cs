/*
 * Maps a file's extension, compared in lower case, to a MIME media type for a fixed set of text,
 * PDF and image formats. The string overload wraps the path in a FileInfo and delegates to the
 * FileInfo overload.
 */
using System.IO;

namespace Common.Business.ReWe.ML.QueueWatcher.Business
{
    class ContentTypeResolver
    {
        public static string GetContentType(string filePath)
        {
            return GetContentType(new FileInfo(filePath));
        }
        public static string GetContentType(FileInfo fi)
        {
            string e = fi.Extension?.ToLower() ?? "";
            string mediaType = "";
            if (e == ".csv" || e == ".txt")
            {
                mediaType = "text/plain";
            }
            else if (e == ".pdf")
            {
                mediaType = "application/pdf";
            }
            else if (e == ".tif" || e == ".tiff")
            {
                mediaType = "image/tiff";
            }
            else if (e == ".png")
            {
                mediaType = "image/png";
            }
            else if (e == ".jpg" || e == ".jpeg" || e == ".jfif" || e == ".pjpeg" || e == ".pjp")
            {
                mediaType = "image/jpeg";
            }
            // Any extension not listed, or a file without one, falls through with an empty media
            // type rather than null, so callers must test for empty.
            return mediaType;
        }
    }
}
