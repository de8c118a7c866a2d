/*
 * Sets out the data-access contract of the database layer: patients and their photos, departments,
 * positions, inspections with raw and processed test data, users, groups and security actions,
 * database properties, system settings and dictionaries keyed by DictionaryType. Lists come back
 * as IDataCollection, single records as domain objects, and test data as byte arrays or Streams.
 * Most writes return an int or nothing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.security;
using System.Collections.Generic;

namespace TorreNia.LanveMex.database
{
	public interface IDbDataProvider
	{
		Patient GetPatient( int patientId );
		Bitmap  GetPhoto( Patient patient );
		void    AddPatient( Patient patient );

		IDataCollection GetPatients(PatientFilterSettings pfs);
		Stream GetRawDataStream( int inspection_test_id );
		Stream GetProcessedDataStream( int inspection_test_id );
		
		IDataCollection GetDepartments( int nMasterDepID ); // id подразделения, которое должно быть для данного подразделения master id, для корневого = -1
		IDataCollection GetPositions();

		IDataCollection GetInspections(InspectionsFilterSettings ifs);
		/// <summary>
		/// The overload below takes the same arguments plus a machine_id string, which is also the
		/// key type that LoadTeamList and SaveTeamList use.
		/// </summary>
		int BeginInspection( DateTime start, string setID, bool bComplex, InspectionType type, InspectionPlace place, ICollection patients );

		int BeginInspection( DateTime start, string setID, bool bComplex, InspectionType type, InspectionPlace place, ICollection patients
			, string machine_id
			);

		/// <summary>
		/// Raw and processed data go in here as byte arrays, while the two stream getters above
		/// take an inspection test id as their key.
		/// </summary>
		int SaveTestData(int inspection_id, string method_id, DateTime start, DateTime finish, string comment, byte[] raw_data, byte[] processed_data);
		int SaveProcessedTestData( int inspections_tests_id, byte[] processed_data );
		int FinishInspection( int openInspectionId, DateTime finish );
		void CancelInspection(int inspectionId);
		int[] GetOpenInspections();

		IDataCollection GetUsers();
		User GetUser(string strLogin);

		DbProperties GetDbProperties();
		void SetDbProperties(DbProperties properties);

		void AddSecurityActions(ICollection actions, bool bDeleteActionsNotInList);

		GroupCollection GetUserGroups();

		IDataCollection GetActions();
		IDataCollection GetUserAvailableActions(string loginName);
		IDataCollection GetGroupAvailableActions(string uid);

		void DeleteGroup(string uid);
		/// <summary>
		/// A user can be deleted by int id, by login name or by uid string, but a group only by
		/// uid.
		/// </summary>
		void DeleteUser(int id);
		void DeleteUser(string loginName);
		void DeleteUserByUID(string uid);

		void AddUser(User user);
		void AddGroup(UserGroup group);

		void ModifyGroup(UserGroup group);
		void ModifyUser(User user);

		void				AddTestPatientsAndInspections( bool bClear );
		byte[]				LoadTeamList( string machine_id );
		void				SaveTeamList( string machine_id, byte[] data );
		/// <summary>
		/// Settings are set under a string key. The getter overload is chosen by the static type of
		/// the default, so GetSystemSetting(key, 0) calls the int version and GetSystemSetting(key,
		/// 0f) calls the float version.
		/// </summary>
		void				SetSystemSetting( string key, string _value );
		string				GetSystemSetting( string key, string _default );
		int					GetSystemSetting( string key, int _default );
		float				GetSystemSetting( string key, float _default );
		string				GetMachineId();

		/// <summary>
		/// Unlike SaveTestData, this takes a file name instead of bytes and returns a bool.
		/// </summary>
		bool				SetTestData( int inspection_test_id, string filename );
		
		IDictionary			GetDictionary( DictionaryType type );

		void				UpdatePatient(Patient ModifiedPatient);
	}
}
