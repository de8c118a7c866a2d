using System.Drawing;


namespace TorreNia.LanveMex.monitor
{
    /// <summary>
    /// Summary description for ScreenMarkStyle.
    /// </summary>
    public class ScreenMarkStyle
    {
        /// <summary>
        /// Default mark: white, one pixel wide.
        /// </summary>
        public Color Color = Color.White;
        public int Width = 1;

        public ScreenMarkStyle()
        {
        }
    }
}
