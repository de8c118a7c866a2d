using System.Text;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
	/// <summary>
	/// У каждого фильтра для дата грида своя форма. Так как данный пакет
	/// не знает конкретного типа фильтра, то описание интерфейса вынесено
	/// в этот файл. Кроме интерфейса он содержит сопутствующие определения
	/// типов данных.
	/// </summary>
	public interface IDbGridFilter
	{
		/// <summary>
		/// формирует строку запроса
		/// </summary>
		/// <param name="columnName">фильтруемый столбец</param>
		/// <param name="sb">буфер для формирования выражения для фильтрации</param>
		bool AddCondition( string columnName, StringBuilder sb );
	}
}
