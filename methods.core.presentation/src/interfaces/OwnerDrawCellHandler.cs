/*
 * Callback for custom cell painting, receiving the cell, a Graphics surface and the target
 * rectangle.
 */
using System.Drawing;		// Для Graphics и Rectangle
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    [ScriptCommentResource("InterfacesComments")]
    public delegate void OwnerDrawCellHandler(ICell sender, Graphics g, Rectangle rect);
}
