/*
 * Wraps the control given at construction and returns it through a property that subclasses may
 * override.
 */
using System.Windows.Forms;

namespace TorreNia.LanveMex.methods.core.test
{
    public class PhysioGui : IPhysioGui
    {
        Control m_Control;
               
        public PhysioGui(Control control)
        {
            this.m_Control = control;
        }

        public virtual Control Control
        {
            get { return m_Control; }
        }
    }    
}
