/*
 * Acts as a dictionary-filling helper that supplies no data: each getter returns a new empty list
 * or sorted list. Methods that take a default by reference leave it unchanged.
 */
using System.Collections.Generic;

namespace TorreNia.LanveMex.database.dictionaries
{
	class VoidDictionaryFillingHelper:IDbDictionaryFillingHelper
	{

		#region IDbDictionaryFillingHelper Members

		/// <summary>
		/// A fresh collection is allocated on every call, so a caller can add to the result without
		/// affecting later calls.
		/// </summary>
		public List<string> GetCountriesList(ref string _default)
		{
			return new List<string>();
		}

		public List<string> GetPositionsList(ref string _default)
		{
			return new List<string>();
		}

		public SortedList<string, int> GetRegionsList(ref string _default)
		{
			return new SortedList<string, int>();
		}

		public SortedList<string, string> GetSpecialities()
		{
			return new SortedList<string, string>();
		}

		public SortedList<string, int> GetCitiesList(ref string _default)
		{
			return new SortedList<string,int>();
		}

		public SortedList<string, int> GetAcademiesList()
		{
			return new SortedList<string,int>();
		}

		#endregion
	}
}
