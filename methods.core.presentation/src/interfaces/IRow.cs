/*
 * Row of a table: its height and a switch to header styling.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces 
{
    // Интерфейс строки
    public interface IRow
    {
        float Height { get; set; }
        void MakeHeaderStyle();
    }
}
