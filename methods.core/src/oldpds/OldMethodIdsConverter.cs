using System.Collections.Generic;

namespace TorreNia.LanveMex.methods.core.oldpds
{
	/// <summary>
	/// Summary description for OldMethodIdsConverter.
	/// </summary>
	public class OldMethodIdsConverter
	{
		public OldMethodIdsConverter()
		{
		}

	    private static Dictionary<OldMethodIds, string> m_IdsMap = new Dictionary<OldMethodIds, string>();

		/// <summary>
		/// The map is filled on the first lookup; the Count check skips refilling on later calls.
		/// </summary>
		private static void InitMap()
		{
			// Инициализация карты Старых/Новых ID методов.
			// Заполняется при первом обращении к конвертору.
			if ( m_IdsMap.Count == 0 )
			{
				m_IdsMap[ OldMethodIds.TE_CARDIO_TEST ]    = MethodID.CardioMethodID;
				m_IdsMap[ OldMethodIds.TE_SVMR_TEST ]      = MethodID.SvmrMethodID;
				m_IdsMap[ OldMethodIds.TE_CVMR_TEST ]      = MethodID.CvmrMethodID;
				m_IdsMap[ OldMethodIds.TE_SUMMATION_TEST ] = MethodID.SummMethodID;
			}
		}

		/// <summary>
		/// Получить новый ID метода по старому
		/// </summary>
		public static string NewIdFromOldId( OldMethodIds OldId )
		{
			// Only the four mapped old ids convert. Any other id throws
			// NoCorrespondingMethodFoundException with the old id's name as its message.
			InitMap();
			OldMethodIds TempId = OldId;

			if ( m_IdsMap.ContainsKey( TempId ) )
			{
				return m_IdsMap[ TempId ];
			}
			else
			{
				// Создание исключения "Нет соответствующего метода"
				throw new NoCorrespondingMethodFoundException( TempId.ToString() );
			}
		}
	}
}
