/*
 * Supplies data for filling dictionaries: countries and positions as string lists, regions, cities
 * and academies as string-to-int sorted lists, and specialities as string pairs. The methods with
 * a ref parameter also pass back a default.
 */
using System.Collections.Generic;
using System.Resources;

namespace TorreNia.LanveMex.database.dictionaries
{
	public interface IDbDictionaryFillingHelper
	{
		List<string>			GetCountriesList( ref string _default );
		List<string>			GetPositionsList( ref string _default );
		SortedList<string,int>	GetRegionsList( ref string _default );
		SortedList<string,string>GetSpecialities();
				
		SortedList<string,int>	GetCitiesList( ref string _default );
		SortedList<string,int>	GetAcademiesList();
	}
}
