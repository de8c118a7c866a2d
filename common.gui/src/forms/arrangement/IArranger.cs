/*
 * Contract for placing arrangable objects inside a client rectangle.
 */
using System;
using System.Drawing;

namespace TorreNia.LanveMex.common.gui.forms.arrangement
{
    public interface IArranger
    {
        void Arrange(IArrangable[] objects, Rectangle clientRect, Object context);
    }
}
