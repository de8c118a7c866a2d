/*
 * Declares the enumerations for document kinds, education levels, settlement types, family status,
 * inspection places and types, military details and sport categories. Each one begins with none,
 * which takes the value 0.
 */
namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for enums.
	/// </summary>
	public enum DocumentType
	{
		/// <summary>
		/// EnumDescription builds resource keys from the enum type name and the member name, so
		/// renaming a type or member here changes the key it looks up.
		/// </summary>
		none,
		passport,
		military_certificate,
		driver_license,
		foreign_passport,
        medicine_policy
	}	

	/// <summary>
	/// Values follow declaration order: higher is 1 and incomplete_secondary is 5, so inserting a
	/// member shifts every later number.
	/// </summary>
	public enum EducationalLevel
	{
		none,
		higher,
		not_finished_higher,
		average_special,
		secondary,
		incomplete_secondary
	}

	public enum SettlementType
	{
		none,
		city,
		village,
		country,
		community,
		pgt,
		cantonment,
		military_unit
	}

	public enum FamilyStatus
	{
        none,
        single,
		married,
		dissolved,
		widowed,
	}

	public enum InspectionPlace
	{
		none,
		in_non_working_conditions,	//place_1
		on_workplace,				//place_2
		on_duty,					//place_3
		in_rehabilitation_center,	//place_4
		in_polyclinic,				//place_5
		other						//place_6
	}

	public enum InspectionType
	{
		none,
		primary,
		periodic,
		unplanned,
		pre_shift,
		during_working_shift,
		after_working_shift,
		during_rehabilitation,
		after_rehabilitation,
		other
	}

	public enum MilitaryServiceType
	{
		none,
		fixed_period,
		contract,
		no_draft
	}

	public enum Forces
	{
		none,
		land_forces,
		air_forces,
		navy
	}

	public enum Troops
	{
		none,
		rocket_troops,
		space_troops,
		airborne_troops
	}

	public enum MilitaryRank
	{
		none,
		ordinary,
		ensign_warrant,
		junior_officer,
		senior_officer
	}

	public enum SportCategory
	{
		none,
		/// <summary>
		/// Numbered 1 to 7 in declaration order, from III_category to deserved_master_of_sports.
		/// </summary>
		III_category,
		II_category,
		I_category,
		candidate_for_master_of_sports,
		master_of_sports,
		international_master_of_sports,
		deserved_master_of_sports
	}
}
