using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;

namespace TorreNia.LanveMex.common.gui.utils
{
    public static class VisualStyleHelper
    {
        /// <summary>
        /// Gets the margins of the visual element.
        /// </summary>
        /// <remarks>
        /// Unlike standard VisualStyleRender.GetMargins method, this one throws an exception
        /// if visual styles are not supported.
        /// </remarks>
        /// <param name="owner">The control or form that contains box of the given element.</param>
        /// <param name="element">The element to get margins of.</param>
        /// <returns>Margins.</returns>
        public static Padding GetVisualContentMargins(Control owner, VisualStyleElement element)
        {
            ThrowExceptionIfVisualStylesAreNotSupported();
            VisualStyleRenderer renderer = new VisualStyleRenderer(element);
            using (Graphics graphics = GetGraphicsForSizeEstimation(owner))
            {
                return renderer.GetMargins(graphics, MarginProperty.ContentMargins);
            }
        }

        /// <summary>
        /// Gets the true size of the given element.
        /// </summary>
        /// <remarks>
        /// Unlike standard VisualStyleRender.GetPartSize method, this one throws an exception
        /// if visual styles are not supported.
        /// </remarks>
        /// <param name="owner">The control or form that owns visual style element.</param>
        /// <param name="element">The element.</param>
        /// <returns>The true size of the element.</returns>
        public static Size GetTrueVisualStyleElementSize(Control owner, VisualStyleElement element)
        {
            ThrowExceptionIfVisualStylesAreNotSupported();
            VisualStyleRenderer renderer = new VisualStyleRenderer(element);
            using (Graphics graphics = GetGraphicsForSizeEstimation(owner))
            {
                return renderer.GetPartSize(graphics, ThemeSizeType.True);
            }
        }

        private static void ThrowExceptionIfVisualStylesAreNotSupported()
        {
            if (!VisualStyleRenderer.IsSupported)
            {
                throw new NotSupportedException("visual style is not currently supported");
            }
        }

        /// <summary>
        /// Walks up to the first created ancestor because CreateGraphics needs a window handle; an
        /// uncreated control would force handle creation.
        /// </summary>
        private static Graphics GetGraphicsForSizeEstimation(Control owner)
        {
            Control formOrControl = owner;
            // Throws NullReferenceException if owner is null.
            while (!formOrControl.Created)
            {
                if (formOrControl.Parent != null)
                {
                    formOrControl = formOrControl.Parent;
                }
                else
                {
                    // No ancestor is created, so a screen-wide graphics is used; its DPI still
                    // fits size estimates.
                    formOrControl = null;
                    break;
                }
            }

            if (formOrControl != null)
            {
                // The caller owns the returned Graphics and disposes it through its using block.
                return formOrControl.CreateGraphics();
            }
            else
            {
                //it seems that this behavior complies with MSDN documentation for Graphics.FromHwnd.
                return Graphics.FromHwnd(IntPtr.Zero);
            }
        }
    }
}
