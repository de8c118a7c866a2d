using System;
using System.Collections;

namespace TorreNia.LanveMex.database
{
	/// <summary>
	/// Objects read from the database one by one; Dispose closes the underlying reader.
	/// </summary>
	public interface IDataCollection : IEnumerable, IDisposable
	{
	}
}
