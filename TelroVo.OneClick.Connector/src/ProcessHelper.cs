/*
 * Opens a URL with the system's default handler: Process.Start is tried first, and when that
 * throws, the platform's own opener is used.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace TelroVo.OneClick.Connector
{
    internal static class ProcessHelper
    {
        public static Process OpenBrowser(string url)
        {
            try
            {
                return Process.Start(url);
            }
            catch
            {
                // Windows retries with UseShellExecute, Linux uses xdg-open and macOS uses open.
                // On any other platform the original exception is rethrown.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    return Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    return Process.Start("xdg-open", url);
                }
                else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    return Process.Start("open", url);
                }
                else
                {
                    throw;
                }
            }
        }
    }
}
