/*
 * Cascades windows with an optional leader. When a context is given, it is treated as an
 * IArrangable, placed first at the start rectangle, and the remaining objects cascade one step
 * after it.
 */
using System.Drawing;

namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    /// <summary>
    /// Summary description for GroupCascadeArranger.
    /// </summary>
    public class GroupCascadeArranger : CascadeArranger
    {
        public GroupCascadeArranger()
        {
        }

        public GroupCascadeArranger(int step, int maxCount)
            : base(step, maxCount)
        {
        }

        public override void Arrange(IArrangable[] objects, Rectangle clientRect, object context)
        {
            // With no context this is an ordinary cascade.
            if (context == null)
            {
                base.Arrange(objects, clientRect, context);
                return;
            }
            objects = ProcessAvailable(objects);
            IArrangable arrangeSelf = (IArrangable)context;
            int stepX;
            int stepY;
            // Length plus one reserves a slot for the leader.
            Rectangle r = this.getStartRect(clientRect, objects.Length + 1, out stepX, out stepY);
            arrangeSelf.Arrange(r, this);
            r.X += stepX;
            r.Y += stepY;
            arrange(objects, r, stepX, stepY);
        }
    }
}
