namespace Common.App.Anl.ImportTool
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Zugriff auf die erweiterten Fensterstile (GWL_EXSTYLE) eines Fensters über user32.
    /// Außerhalb von Windows gibt es diese Stile nicht; dort ändert ModifyStyleEx nichts.
    /// </summary>
    internal static class NativeWindowAPI
    {
        private const int GWL_EXSTYLE = -20;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Entfernt die Stile remove und setzt die Stile add; true, wenn sich der Stil geändert hat.
        /// </summary>
        public static bool ModifyStyleEx(IntPtr hWnd, int remove, int add)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return false;
            int style = GetWindowLong(hWnd, GWL_EXSTYLE);
            int newStyle = (style & ~remove) | add;
            if (style == newStyle)
                return false;
            SetWindowLong(hWnd, GWL_EXSTYLE, newStyle);
            return true;
        }
    }
}
