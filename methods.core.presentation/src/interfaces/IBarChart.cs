/*
 * Extends the chart interface with one extra setting, the bar width used by histogram nodes.
 */
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces
{
	/// <summary>
	/// Интерфейс класса построения гистограммы
	/// </summary>
	public interface IBarChart: IChart
	{
        [ScriptComment("Ширина столбцов в %% от диапазона(только для гистограммы)", "", "")]
        int BarWidth { get; set; }
        
	}
}
