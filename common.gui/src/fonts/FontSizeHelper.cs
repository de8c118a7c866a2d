namespace TorreNia.LanveMex.common.gui.fonts
{
    /// <summary>
    /// Point size of the program font for each font size class.
    /// </summary>
    public static class FontSizeHelper
    {
        public static float GetFontSize(FontSizeClass size_class)
        {
            switch (size_class)
            {
                case FontSizeClass.Medium:
                    return 10f;
                case FontSizeClass.Large:
                    return 12f;
                case FontSizeClass.Giant:
                    return 14f;
                default:
                    return 8.25f;
            }
        }
    }
}
