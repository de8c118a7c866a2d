/*
 * Packs Win32 color values and supplies a set of theme colors, each either a custom value set by
 * the caller or a blend of system colors worked out on every read. CalculateColor does the
 * blending: a per-channel weighted mix of two colors with a weight from 0 to 255. Some defaults
 * build on others: VSNetControlColor blends over VSNetBackgroundColor, and VSNetPressedColor over
 * VSNetSelectionColor. All state is static and shared by the whole process.
 */
using System.Drawing;

namespace TorreNia.LanveMex.common.utils
{
    /// <summary>
    /// Utility class for dealing with the Win32 Colors constants.
    /// </summary>
    public class ColorUtil
    {
        /// <summary>
        /// Red goes in the low byte, then green, then blue. RGB(255, 128, 0) is 0x0080FF = 33023,
        /// and each argument keeps only its low 8 bits, so 256 counts as 0.
        /// </summary>
        public static int RGB(int r, int g, int b)
        {
            return (((byte)r) | ((byte)g << 8) | ((byte)b << 16));
        }
        static Color backgroundColor = Color.Empty;
        static Color selectionColor = Color.Empty;
        static Color selectionUnfocusedColor = Color.Empty;
        static Color controlColor = Color.Empty;
        static Color pressedColor = Color.Empty;
        static Color checkedColor = Color.Empty;
        static Color borderColor = Color.Empty;
        /// <summary>
        /// Any setter turns this on and nothing turns it off, but each getter still blends when its
        /// own field is Color.Empty, so setting Color.Empty brings back the computed color.
        /// </summary>
        static bool useCustomColor = false;
        public static Color VSNetBackgroundColor
        {
            get
            {
                if (useCustomColor && backgroundColor != Color.Empty)
                    return backgroundColor;
                else
                    return CalculateColor(SystemColors.Window, SystemColors.Control, 220);
            }
            set
            {
                useCustomColor = true;
                backgroundColor = value;
            }
        }
        public static Color VSNetSelectionUnfocusedColor
        {
            get
            {
                if (useCustomColor && selectionUnfocusedColor != Color.Empty)
                    return selectionUnfocusedColor;
                else
                    return CalculateColor(SystemColors.Highlight, SystemColors.Window, 25);
            }
            set
            {
                useCustomColor = true;
                selectionUnfocusedColor = value;
            }
        }
        public static Color VSNetSelectionColor
        {
            get
            {
                if (useCustomColor && selectionColor != Color.Empty)
                    return selectionColor;
                else
                    return CalculateColor(SystemColors.Highlight, SystemColors.Window, 70);
            }
            set
            {
                useCustomColor = true;
                selectionColor = value;
            }
        }
        public static Color VSNetControlColor
        {
            get
            {
                if (useCustomColor && controlColor != Color.Empty)
                    return controlColor;
                else
                    return CalculateColor(SystemColors.Control, VSNetBackgroundColor, 195);
            }
            set
            {
                useCustomColor = true;
                controlColor = value;
            }
        }
        public static Color VSNetPressedColor
        {
            get
            {
                if (useCustomColor && pressedColor != Color.Empty)
                    return pressedColor;
                else
                    return CalculateColor(SystemColors.Highlight, VSNetSelectionColor, 70);
            }
            set
            {
                useCustomColor = true;
                pressedColor = value;
            }
        }
        public static Color VSNetCheckedColor
        {
            get
            {
                if (useCustomColor && checkedColor != Color.Empty)
                    return checkedColor;
                else
                    return CalculateColor(SystemColors.Highlight, SystemColors.Window, 30);
            }
            set
            {
                useCustomColor = true;
                checkedColor = value;
            }
        }
        public static Color VSNetBorderColor
        {
            get
            {
                if (useCustomColor && borderColor != Color.Empty)
                    return borderColor;
                else
                    return SystemColors.Highlight;
            }
            set
            {
                useCustomColor = true;
                borderColor = value;
            }
        }
        public static Color CalculateColor(Color front, Color back, int alpha)
        {
            // Both inputs are forced opaque so their own alpha never enters the mix.
            Color frontColor = Color.FromArgb(255, front);
            Color backColor = Color.FromArgb(255, back);
            float frontRed = frontColor.R;
            float frontGreen = frontColor.G;
            float frontBlue = frontColor.B;
            float backRed = backColor.R;
            float backGreen = backColor.G;
            float backBlue = backColor.B;

            // For example, front red 200, back red 100 and alpha 70 give 200*70/255 = 54.9 plus
            // 100*185/255 = 72.5, so 127.4, cut down to 127 by the byte cast.
            float fRed = frontRed * alpha / 255f + backRed * ((255 - alpha) / 255f);
            byte newRed = (byte)fRed;
            float fGreen = frontGreen * alpha / 255f + backGreen * ((255 - alpha) / 255f);
            byte newGreen = (byte)fGreen;
            float fBlue = frontBlue * alpha / 255f + backBlue * ((255 - alpha) / 255f);
            byte newBlue = (byte)fBlue;

            // The result is always fully opaque.
            return Color.FromArgb(255, newRed, newGreen, newBlue);
        }
    }
}
