/*
 * Two integer enums: DbFormType numbers the kinds of form that CreateForm builds, from 0x00 to
 * 0x1B, and DictionaryType numbers the dictionary kinds that GetDictionary takes, from 0.
 */
namespace TorreNia.LanveMex.database
{
	public enum DbFormType : int
	{
		DbProperties				= 0x00,
		Patients					= 0x01,
		Departments					= 0x02,
		Positions					= 0x03,
		PatientsList				= 0x04,
		Inspections					= 0x05,
		PatientsInspections			= 0x06,
		SelectInspections			= 0x07,
		/// <summary>
		/// ResultsSelectionForm has the same value 0x07 as SelectInspections, so the two names
		/// compare equal and a switch over this enum cannot have a case for each.
		/// </summary>
		ResultsSelectionForm		= SelectInspections,
		DeleteOpenInspections		= 0x08,
		UserGroups					= 0x09,
		InspectionTypes				= 0x0a,
		InspectionPlaces			= 0x0b,

		Gender						= 0x0c,
		SportCategories				= 0x0d,
		EducationalLevels			= 0x0e,
		EducationalInstitutions		= 0x0f,
		FamilyStatuses				= 0x10,
		DocumentTypes				= 0x11,
		MilitaryServices			= 0x12,
		Forces						= 0x13,
		Troops						= 0x14,
		MilitaryRanks				= 0x15,
		Organizations				= 0x16,
		Countries					= 0x17,

		Regions						= 0x18,
		SettlementTypes				= 0x19,
		Settlements					= 0x1A,
		Specialities				= 0x1B
	}

	public enum DictionaryType : int
	{
		/// <summary>
		/// Later members count up from 0 in order, so specialities is 14, and inserting a member in
		/// the middle shifts every value after it.
		/// </summary>
		inspection_types = 0,
		inspection_places,
		sport_categories,
		family_statuses,
		forces,
		troops,
		document_types,
		settlement_types,
		educational_levels,
		countries,
		regions,
		military_services,
		military_ranks,
		organizations,
		specialities
	}
}
