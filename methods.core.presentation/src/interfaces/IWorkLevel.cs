/*
 * Work-level indicator element: a current State, a colour scale given through a write-only
 * ColorBlend, conclusion text and a background colour.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    public interface IWorkLevel: IVisualElement
    {
        [ScriptComment("Текст заключения")]
        string ConclusionText { get; set; }

        [ScriptComment("Чистые цвета и их положения (в %)")]
        ColorBlend SetColorBlend { set; }

        [ScriptComment("Текущее состояние")]
        float State { get; set; }

        [ScriptComment("Цвет фона у контрола")]
        Color BackColor { get; set; }
    }
}
