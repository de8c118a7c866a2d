/*
 * Wraps a WinForms Control as a page element, keeping script text in GenerateScript.
 */
using System.Windows.Forms;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    // Интерфейс WinForms-контрола, помещаемого на страницу.
    public interface IReportWinFormsControl: IVisualElement
    {
        Control WinFormsControl { get; }
        string GenerateScript { get; set;}
    }
}
