/*
 * Loads rows of the INSPECTIONS table, optionally narrowed by finish-date range, SET_ID values and
 * patient ids, and walks them as Inspection objects. A constructor builds the WHERE text and a
 * table of named parameters, then init composes the SELECT, lets BindParameters attach those
 * parameters, and fills a DataSet once. After that, MoveNext and Current step through the cached
 * rows by index. Each read of Current turns a row into an Inspection, which runs two more
 * collections to fetch its patients and tests. Close releases the parameters, table and DataSet,
 * and init calls it itself when loading fails.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.Common;

using TorreNia.LanveMex.common.data;

namespace TorreNia.LanveMex.database.collections
{
    /// <summary>
    /// Коллекция всех проверок содержащая в себе все параметры тестирований для проверок.
    /// </summary>
    class InspectionsDataCollection : DataCollection
    {
        // Соединение с БД
        protected IDbConnection m_Connection;

        // Параметры фильтрации источника данных
        protected Hashtable m_Parameters;

        /// <summary>
        /// Filled once by init; m_Count caches the row count, and m_CurrentIndex of -1 means the
        /// position is before the first row.
        /// </summary>
        protected DataSet m_DataSet;
        protected DataTable m_DataTable;
        protected int m_Count;
        protected int m_CurrentIndex = -1;

        #region Construction & Destruction

        /// <summary>
        /// Stores the connector in m_Connector before anything else, because init and ReadObject
        /// both take their adapter and sub-collections from it.
        /// </summary>
        internal InspectionsDataCollection(TorreNia.LanveMex.database.connections.IDatabaseConnector connector, InspectionsFilterSettings ifs)
        {
            m_Connector = connector;
            IDbConnection connection = connector.GetConnection();
            // Если настроек фильтра нет, то беремёся возвращать все тестирования
            if (ifs == null)
            {
                init(connection, null);
                return;
            }

            // Иначе формируем условия фильтрации для получения нужной коллекции данных
            StringBuilder tempStringBuilder = new StringBuilder(64);
            // The builder is new, so this is always 0; each clause compares against it to choose "
            // WHERE " for the first condition and " AND " for the rest.
            int lbLength = tempStringBuilder.Length;

            // Фильтрация по минимальному времени
            if (ifs.m_bUseMinTime && ifs.MinTime != DateTime.MinValue)
            {
                // With both time bounds set, the text becomes " WHERE (INSPECTIONS.FINISH_DATE >=
                // @begin_date ) AND (INSPECTIONS.FINISH_DATE <= @end_date )".
                tempStringBuilder.Append((lbLength == tempStringBuilder.Length) ? " WHERE " : " AND ");
                tempStringBuilder.Append("(INSPECTIONS.FINISH_DATE >= @begin_date )");

                if (m_Parameters == null)
                    m_Parameters = new Hashtable();

                // Hashtable.Add throws on a repeated key, so every clause must use its own
                // parameter names.
                m_Parameters.Add("@begin_date", ifs.MinTime);
            }

            // Фильтрация по максимальному времени
            if (ifs.m_bUseMaxTime && ifs.MaxTime != DateTime.MaxValue)
            {
                tempStringBuilder.Append((lbLength == tempStringBuilder.Length) ? " WHERE " : " AND ");
                tempStringBuilder.Append("(INSPECTIONS.FINISH_DATE <= @end_date )");

                if (m_Parameters == null)
                    m_Parameters = new Hashtable();

                m_Parameters.Add("@end_date", ifs.MaxTime);
            }

            // Фильтрация по методикам обследования
            if (ifs.Methods != null && ifs.Methods.Length > 0)
            {
                tempStringBuilder.Append((lbLength == tempStringBuilder.Length) ? " WHERE " : " AND ");
                tempStringBuilder.Append(" SET_ID IN (");

                if (m_Parameters == null)
                    m_Parameters = new Hashtable();

                for (int i = 0; i < ifs.Methods.Length; i++)
                {
                    string parameterName = "@method" + i;
                    tempStringBuilder.Append(parameterName).Append(',');
                    // Each element is bound as its string form under a numbered name, so the
                    // parameters stay unique for any array length.
                    m_Parameters.Add(parameterName, String.Concat(ifs.Methods[i]));
                }
                // Overwrites the trailing comma; for two methods the clause ends as " SET_ID IN
                // (@method0,@method1)".
                tempStringBuilder[tempStringBuilder.Length - 1] = ')';
            }

            // Фильтрация по идентификаторам пациентов
            if (ifs.Patients != null && ifs.Patients.Length > 0)
            {
                tempStringBuilder.Append((lbLength == tempStringBuilder.Length) ? " WHERE " : " AND ");
                tempStringBuilder.Append("( INSPECTIONS.ID in (SELECT INSPECTIONS_ID FROM INSPECTIONS_PATIENTS");
                tempStringBuilder.Append(" WHERE PATIENT_ID in (");
                for (int i = 0; i < ifs.Patients.Length; i++)
                {
                    // Patient ids are written straight into the SQL text as literals rather than
                    // bound as parameters.
                    tempStringBuilder.Append(ifs.Patients[i]).Append(',');
                }
                // For patients {5,7}, the trailing comma becomes ')' and the two closing brackets
                // below finish "( INSPECTIONS.ID in (SELECT ... WHERE PATIENT_ID in (5,7)))".
                tempStringBuilder[tempStringBuilder.Length - 1] = ')';
                tempStringBuilder.Append("))");
            }

            // Инициализация коллекции согласно условий фильтрации
            init(connection, tempStringBuilder.Length > 0 ? tempStringBuilder.ToString() : null);
        }

        /// <summary>
        /// Метод для добавления параметров к объекту IDbCommand
        /// </summary>
        /// <param name="command"></param>
        protected override void BindParameters(IDbCommand command)
        {
            // Связывание команды с параметрами если они есть
            if (m_Parameters != null)
            {
                // Called from init after the command text is set, so every name added here appears
                // in that text.
                AddParameters(command, m_Parameters);
            }
        }

        /// <summary>
        /// Метод уничтожения объекта
        /// </summary>
        protected override void Close()
        {
            if (m_Parameters != null)
            {
                m_Parameters.Clear();
                m_Parameters = null;
            }

            // The table is disposed before the DataSet that owns it, and each field is nulled so
            // that a second Close does nothing to it.
            if (m_DataTable != null)
            {
                m_DataTable.Dispose();
                m_DataTable = null;
            }

            if (m_DataSet != null)
            {
                m_DataSet.Dispose();
                m_DataSet = null;
            }

            base.Close();
        }

        internal InspectionsDataCollection(IDbConnection connection, int id)
        {
            // The id is written into the filter text, and m_Parameters stays null, so
            // BindParameters adds nothing.
            init(connection, " WHERE (INSPECTIONS.ID = " + id + ")");
        }

        /// <summary>
        /// Инициализация коллекции по условию выборки
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="where"></param>
        protected void init(IDbConnection connection, string where)
        {
            this.m_Connection = connection;

            StringBuilder tempStringBuilder = new StringBuilder(64);
            tempStringBuilder.Append(" SELECT INSPECTIONS.* FROM INSPECTIONS");

            // The where text must bring its own WHERE keyword, because nothing is added here
            // except a separating space.
            if (where != null && where.Length > 0)
                tempStringBuilder.Append(' ').Append(where);

            // Ascending finish date fixes the order in which rows are walked.
            tempStringBuilder.Append(" ORDER BY INSPECTIONS.FINISH_DATE");

            // done becomes true only after the whole load succeeds. If any step throws, the
            // finally block runs Close before the exception leaves init.
            bool done = false;
            try
            {
                // combine sql
                m_Command = connection.CreateCommand();
                m_Command.CommandText = tempStringBuilder.ToString();
                BindParameters(m_Command);

                const string tableName = "INSPECTIONS";
                // The adapter runs the command text and parameters built above, and Fill below
                // creates a table named "INSPECTIONS" inside the new DataSet.
                DbDataAdapter x = m_Connector.GetDataAdapter(m_Command, false, false);

                // open data adapter and store results
                m_DataSet = new DataSet();
                x.Fill(m_DataSet, tableName);
                x.Dispose();
                //
                m_DataTable = m_DataSet.Tables[tableName];
                // The row count is taken once here, so MoveNext and Current never see rows added
                // later.
                m_Count = m_DataTable.Rows.Count;
                m_CurrentIndex = -1;
                done = true;
            }
            finally
            {
                if (!done)
                    Close();
            }
        }
        #endregion

        #region reading objects

        /// <summary>
        /// Reading Current before MoveNext snaps the index from -1 to 0, so the first row is
        /// returned either way.
        /// </summary>
        public override object Current
        {
            get
            {
                // For some reason else foreach does not perform MoveNext() at begining of cycle
                if (m_CurrentIndex == -1)
                    m_CurrentIndex = 0;

                // Out of range, or with no table, the previous m_CurrentObject is returned
                // unchanged. Within range, the object is built anew on every read.
                if (m_DataTable != null && m_CurrentIndex >= 0 && m_CurrentIndex < m_Count)
                {
                    m_CurrentObject = ReadObject(m_DataTable.Rows[m_CurrentIndex]);
                }

                return m_CurrentObject;
            }
        }

        /// <summary>
        /// Nullable columns that hold DBNull are skipped, so those Inspection fields keep their
        /// defaults. ID is cast with no null check, so it must hold an int.
        /// </summary>
        protected virtual object ReadObject(DataRow row)
        {
            Inspection inspection = new Inspection();
            object o;

            o = row["START_DATE"];
            if (o != null && o != DBNull.Value)
            {
                inspection.start = (DateTime)o;
            }
            o = row["FINISH_DATE"];
            if (o != null && o != DBNull.Value)
            {
                inspection.finish = (DateTime)o;
            }
            o = row["SET_ID"];
            if (o != null && o != DBNull.Value)
            {
                inspection.set_id = o.ToString();
            }
            o = row["TYPE_ID"];
            if (o != null && o != DBNull.Value)
            {
                inspection.type = (int)o;
            }
            o = row["PLACE_ID"];
            if (o != null && o != DBNull.Value)
            {
                inspection.place = (int)o;
            }

            int inspection_id = (int)row["ID"];

            IDataCollection inspectionPatients;
            ArrayList patientsList = new ArrayList();

            // Patients are found through the INSPECTIONS_PATIENTS link table, with the inspection
            // id written into the filter text.
            inspectionPatients = new PatientsDataCollection(
                m_Connector,
                " WHERE PATIENTS.ID IN (SELECT PATIENT_ID FROM INSPECTIONS_PATIENTS WHERE INSPECTIONS_PATIENTS.INSPECTIONS_ID ="
                + inspection_id + ')');
            foreach (object ob in inspectionPatients)
                patientsList.Add(ob);
            inspectionPatients.Dispose();
            // The array is set only when at least one patient was read; otherwise the field keeps
            // whatever the new Inspection holds.
            if (patientsList.Count > 0)
                inspection.patients = (Patient[])patientsList.ToArray(typeof(Patient));
            // The same list is emptied and reused to collect the tests.
            patientsList.Clear();

            inspectionPatients = new InspectionTestsDataCollection(m_Connector, " WHERE INSPECTIONS_ID =" + inspection_id);
            foreach (object ob in inspectionPatients)
                patientsList.Add(ob);
            inspectionPatients.Dispose();
            if (patientsList.Count > 0)
                inspection.tests = (InspectionTest[])patientsList.ToArray(typeof(InspectionTest));
            patientsList.Clear();

            return inspection;
        }

        /// <summary>
        /// Метод сброса  коллекции в начальное положение
        /// </summary>
        public override void Reset()
        {
            // Only the position is reset; m_CurrentObject keeps the last object built until
            // Current is read again.
            m_CurrentIndex = -1;
        }
        #endregion

        /// <summary>
        /// Метод перехода к следующему элементу.
        /// Возвращает false если больше нет объектов в коллекции
        /// </summary>
        /// <returns></returns>
        public override bool MoveNext()
        {
            // With three rows (indices 0 to 2), starting from -1 this returns true three times and
            // then false.
            if (m_DataTable != null && m_CurrentIndex < m_Count - 1)
            {
                m_CurrentIndex++;

                // If setting of auto-dispose option is turned on, then release data of current object
                if ((m_bAutoDispose) && (m_CurrentObject != null))
                {
                    IDisposable obj = m_CurrentObject as IDisposable; if (obj != null) obj.Dispose();
                }

                return true;
            }
            else
                return false;
        }
    }
}
