using System;
using System.Data;
using System.Windows;
using System.Windows.Forms;

using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.common.gui.controls;

namespace TorreNia.LanveMex.database.gui.DbGridFilters
{
    /// <summary>
    /// Chooses a filter dialog for a grid column. Returns null when no dialog fits the column, so
    /// callers must handle null.
    /// </summary>
    public class DbGridFilterFormFactory : IDbGridFilterFormFactory
    {

        #region IDbGridFilterFormFactory Members

        /// <summary>
        /// Returns null if either the column style or the data column is null. A dialog that is
        /// created gets the column header appended to its title and is kept out of the taskbar.
        /// </summary>
        public DbGridFilterBaseForm CreateForm(DataGridColumnStyle cs, DataColumn dc, IDatabaseConnector DatabaseConnector)
        {
            // Проверка,  что DataGridColumnStyle  не равен null
            if (cs == null)
                return null;

            // Проверка,  что DataColumn  не равен null
            if (dc == null)
                return null;

            // Создание формы фильтра
            DbGridFilterBaseForm f = CreateFormInternal(cs, dc, DatabaseConnector);

            // Если форма не создана, то прерываем дальнейшу работу метода
            if (f == null)
                return null;

            /* Изменяем стандартный заголовок окна добавив к нему в конец
             * заголовок колонки, для которой вызывается данная форма фильтра */
            f.Text += " [ " + cs.HeaderText + ']';
            f.ShowInTaskbar = false;

            // Возвращаем созданную и откорректированную форму
            return f;
        }

        /// <summary>
        /// The order of checks matters. A combo column gets the combo dialog whatever its data
        /// type. After that the checks go by type: string, then TimeSpan or DateTime, then any
        /// primitive type. Decimal and other non-primitive types get no dialog, so null is
        /// returned.
        /// </summary>
        private static DbGridFilterBaseForm CreateFormInternal(DataGridColumnStyle cs, DataColumn dc, IDatabaseConnector DatabaseConnector)
        {
            // Если фильтруемая колонка является комбо-списком
            if (cs is DataGridComboBoxColumn)
            {
                // То создаём форму для фильтрации комбо колонок
                return new DbGridComboFilterForm((DataGridComboBoxColumn)cs, dc);
            }
            else
            {
                // Получаем тип столбеца
                Type t = dc.DataType;

                // String must be checked before IsPrimitive. String is not primitive, so without
                // this check it would fall through to null.
                if (typeof(string) == t)
                {
                    // Форма фильтра для строковых типов
                    return new DbGridStringFilterForm();
                }
                else if (t.Equals(typeof(TimeSpan)) || t.Equals(typeof(DateTime)))
                {
                    // Форма фильтра для типов даты и времени
                    return new DbGridDateFilterForm(DatabaseConnector);
                }
                else if (t.IsPrimitive)
                {
                    // Форма фильтра для числовых типов
                    return new DbGridNumberFilterForm();
                }
            }

            // В противном случае возвращаем null
            return null;
        }

        #endregion
    }
}
