/*
 * Small helpers shared by the views and controllers.
 */
using System.Windows.Media;

namespace InstallerWPFUI.Helpers
{
    public static class MainHelper
    {
        /// <summary>
        /// A frozen brush of the given color, such as "#828282", safe to share across threads.
        /// </summary>
        public static Brush GetBrush(string color)
        {
            SolidColorBrush brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// The engine's "21.2.5" is shown as "v21.2.5"; null or empty gives an empty string.
        /// </summary>
        public static string GetVersionString(string version)
        {
            if (string.IsNullOrEmpty(version))
                return string.Empty;
            return "v" + version;
        }
    }
}
