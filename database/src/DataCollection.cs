using System;
using System.Collections;
using System.Data;

using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.database
{
	/// <summary>
	/// Base of the typed readers: runs one SELECT and turns each row into an object through
	/// GetObject. The collection is its own enumerator, so it is walked once per Reset.
	/// </summary>
	public abstract class DataCollection : IDataCollection, IEnumerator
	{
		protected IDbCommand m_Command;
		protected IDataReader m_Reader;
		protected IDatabaseConnector m_Connector;
		protected object m_CurrentObject;
		protected bool m_bAutoDispose = false;
		private bool m_bStarted = false;

		protected void OpenReader(IDatabaseConnector connector, string sql)
		{
			m_Connector = connector;
			m_Command = connector.GetConnection().CreateCommand();
			m_Command.CommandText = sql;
			BindParameters(m_Command);
			m_Reader = m_Command.ExecuteReader();
		}

		protected virtual object GetObject(IDataReader reader)
		{
			return null;
		}

		protected virtual void BindParameters(IDbCommand command)
		{
		}

		/// <summary>
		/// Adds one parameter per entry: DateTime and int values keep their type, anything else
		/// goes as text.
		/// </summary>
		protected void AddParameters(IDbCommand command, Hashtable parameters)
		{
			foreach (DictionaryEntry entry in parameters)
			{
				string name = (string)entry.Key;
				if (entry.Value is DateTime)
					m_Connector.AddDateTimeParameter(command, name, (DateTime)entry.Value, false);
				else if (entry.Value is int)
					m_Connector.AddIntParameter(command, name, (int)entry.Value, false);
				else
					m_Connector.AddStringParameter(command, name, entry.Value != null ? entry.Value.ToString() : null, false);
			}
		}

		protected virtual void Close()
		{
			if (m_Reader != null)
			{
				m_Reader.Close();
				m_Reader.Dispose();
				m_Reader = null;
			}
			if (m_Command != null)
			{
				m_Command.Dispose();
				m_Command = null;
			}
		}

		#region IEnumerator, IEnumerable
		/// <summary>
		/// Reading Current before any MoveNext gives the first row, so a single-object lookup
		/// needs no loop.
		/// </summary>
		public virtual object Current
		{
			get
			{
				if (!m_bStarted)
					MoveNext();
				return m_CurrentObject;
			}
		}

		public virtual bool MoveNext()
		{
			m_bStarted = true;
			if (m_bAutoDispose && m_CurrentObject is IDisposable)
				((IDisposable)m_CurrentObject).Dispose();
			m_CurrentObject = null;
			if (m_Reader == null || !m_Reader.Read())
				return false;
			m_CurrentObject = GetObject(m_Reader);
			return true;
		}

		/// <summary>
		/// Runs the query again from the first row.
		/// </summary>
		public virtual void Reset()
		{
			if (m_Reader != null)
			{
				m_Reader.Close();
				m_Reader.Dispose();
				m_Reader = m_Command.ExecuteReader();
			}
			m_bStarted = false;
			m_CurrentObject = null;
		}

		public virtual IEnumerator GetEnumerator()
		{
			return this;
		}
		#endregion

		public void Dispose()
		{
			Close();
		}
	}
}
