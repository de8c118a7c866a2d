/*
 * Cascades the available objects as a diagonal staircase inside a client rectangle. Arrange drops
 * items whose IsAvailable returns false and gets a start rectangle and per-item offsets from
 * getStartRect. It then passes each item the same-sized rectangle, shifted by those offsets. The
 * step defaults to 12 pixels, and non-positive constructor arguments keep the defaults.
 */
using System.Collections.Generic;
using System.Drawing;

namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    public class CascadeArranger : IArranger
    {
        private int m_step = 12;
        private int m_maxCount = 16;

        public CascadeArranger()
        {
        }
        public CascadeArranger(int step, int maxCount)
        {
            if (0 < step)
                m_step = step;
            if (0 < maxCount)
                m_maxCount = maxCount;
        }
        public virtual void Arrange(IArrangable[] objects, Rectangle clientRect, object context)
        {
            objects = ProcessAvailable(objects);
            // With no available objects nothing is arranged, which also avoids dividing by zero in
            // getStartRect.
            if (objects.Length == 0)
                return;
            int stepX,
                stepY;
            Rectangle startRect = getStartRect(clientRect, objects.Length, out stepX, out stepY);
            arrange(objects, startRect, stepX, stepY);
        }
        protected void arrange(IArrangable[] objects,
            Rectangle clientRect, int stepX, int stepY)
        {
            foreach (IArrangable obj in objects)
            {
                // Every object gets the same size, and only the position moves by one step per
                // object, in the input order.
                obj.Arrange(clientRect, this);
                clientRect.X += stepX;
                clientRect.Y += stepY;
            }//for
        }//arrange
        protected Rectangle getStartRect(Rectangle clientRect, int count,
            out int stepX, out int stepY)
        {
            // The X step comes from a quarter of the height and the Y step from a quarter of the
            // width, each capped at m_step. For example, 800x600 with 5 objects gives a 150/5 step
            // of 30 and a 200/5 step of 40, both capped to 12, and a 600x450 start rectangle.
            int maxStepX = clientRect.Height / 4;
            int maxStepY = clientRect.Width / 4;
            stepX = maxStepX / count;
            stepY = maxStepY / count;
            if (stepX > m_step)
                stepX = m_step;
            if (stepY > m_step)
                stepY = m_step;
            return new Rectangle(clientRect.X, clientRect.Y,
                clientRect.Width - maxStepY, clientRect.Height - maxStepX);
        }
        /// <summary>
        /// Keeps the original order, and is virtual so subclasses can change which objects take
        /// part.
        /// </summary>
        protected virtual IArrangable[] ProcessAvailable(IArrangable[] objects)
        {
            List<IArrangable> avl = new List<IArrangable>(objects.Length);
            foreach (IArrangable item in objects)
                if (item.IsAvailable())
                    avl.Add(item);
            return avl.ToArray();
        }
    }
}
