using System.Data;
using System.Windows.Forms;

using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
	/// <summary>
	/// Интерфейс для фабрик создания фильтров для команды:
	///    SELECT  select_columns FROM table 
	///    WHERE   DataColumn.ColumnName Operator Value 
	/// В табличном контроле дается возможность набрать условия фильтра.
	/// В соответсвии с типом столбца составляется команда
	/// </summary>
	public interface IDbGridFilterFormFactory
	{
		/// <summary>
		/// создание формы для задания фильтра по столбцу
		/// </summary>
		/// <param name="cs">стиль дата грида</param>
		/// <param name="dc">столбец, для которого задается фильтр</param>
		DbGridFilterBaseForm CreateForm( DataGridColumnStyle cs, DataColumn dc , IDatabaseConnector DatabaseConnector);
	}
}
