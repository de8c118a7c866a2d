using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Resources;

namespace TorreNia.LanveMex.common.utils
{
    public class Convert
    {
        /// <summary>
        /// resource-file ----> resx-file
        /// </summary>
        public static bool ResourceFileToResXFile(string resource, string resx)
        {
            // The resx file is opened only after these checks, and the two readers are not closed
            // if an exception occurs while copying.
            if (!System.IO.File.Exists(resource))
            {
                return false;
            }
            if (resource == resx)
            {
                return false;
            }

            ResourceReader resourceReader = new ResourceReader(resource); // open the .resources file
            ResXResourceWriter resxWriter = new ResXResourceWriter(resx); // open the .resx file

            // loop through .resources file
            foreach (System.Collections.DictionaryEntry entry in resourceReader)
            {
                if (entry.Value != null)
                {
                    // write each resource from .resources to .resx file
                    resxWriter.AddResource(entry.Key.ToString(), entry.Value);
                }
            }

            resxWriter.Close();
            resourceReader.Close();
            return true;
        }

        public static bool ResourceFileToResXFile(string filename)
        {
            if (filename == null)
                return false;
            // A file that already ends in .resx would map onto itself, so it is rejected.
            string resxFile = System.IO.Path.ChangeExtension(filename, "resx");
            if (filename == resxFile)
            {
                return false;
            }
            else
            {
                return ResourceFileToResXFile(filename, resxFile);
            }
        }

        /// <summary>
        /// Calculate the aspect ratio for the specified screen.
        /// </summary>
        /// <remarks>
        /// The implementation is based on an old version of this function, before
        /// when a screen was deemed to has a constant diagonal inches and we were
        /// calculating physical dimensions from virtual ones and the diagonal.
        /// </remarks>
        public static double AspectRatio(Screen screen)
        {
            double x, y;
            Rectangle bounds = screen.Bounds;
            // The physical size is fixed at 4:3 of a 17 inch diagonal, so the ratio is the pixel
            // aspect divided by 4/3. At 1280x1024 it is 1.25/1.333, about 0.94.
            x = ((float)bounds.Width) / Convert.GetPhysicalScreenSizeX(screen);
            y = ((float)screen.Bounds.Height) / Convert.GetPhysicalScreenSizeY(screen);
            return (x / y);
        }

        public static double CentimetersToScreenPixelsX(double cm, Screen screen)
        {
            double sizeCmX = Convert.GetPhysicalScreenSizeX(screen);
            double pixelsPerCmX = ((double)screen.Bounds.Width) / sizeCmX;
            return pixelsPerCmX * cm;
        }

        public static double CentimetersToScreenPixelsY(double cm, Screen screen)
        {
            double aspectratio = Convert.AspectRatio(screen);
            double sizeCmY = Convert.GetPhysicalScreenSizeY(screen);
            double pixelsPerCmY = ((double)screen.Bounds.Height) / sizeCmY;
            return pixelsPerCmY * cm;
        }

        private static double GetPhysicalScreenSizeX(Screen screen)
        {
            // sqrt(17^2/25) = 3.4 inches per unit, and 3.4*4*2.54 gives about 34.54 cm of width on
            // every screen.
            double fromDiagonal = (System.Math.Sqrt((System.Math.Pow(17, 2)) / 25)) * 4 * 2.54;
            return fromDiagonal;
        }

        private static double GetPhysicalScreenSizeY(Screen screen)
        {
            // 3.4*3*2.54 gives about 25.9 cm of height.
            double fromDiagonal = (System.Math.Sqrt((System.Math.Pow(17, 2)) / 25)) * 3 * 2.54;
            return fromDiagonal;
        }
    }
}
