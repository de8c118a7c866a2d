/*
 * Describes a method for browsing and grouping. It gives the method's settings, the package it
 * belongs to, whether it serves one person or a team, its identity and vendor text, and, for
 * complex methods, the submethods with their own settings.
 */
using System;

using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.methods.core.package;
using TorreNia.LanveMex.methods.core.processing;
using TorreNia.LanveMex.methods.core.presentation;
using TorreNia.LanveMex.methods.core.settings;
using System.Windows.Forms;
namespace TorreNia.LanveMex.methods.core
{
	#region Interfaces
	#region IMethodInfo

	//---------------------------------------------------------------------------
	public enum CohortType
	{
		Individual	= 0,
		Team		= 1,
		/// <summary>
		/// Single and Group are aliases that share the values 0 and 1, so a switch can list only
		/// one name per value, and ToString may return either name.
		/// </summary>
		Single		= Individual,
		Group		= Team,
	}

	//---------------------------------------------------------------------------
	public interface IMethodInfo : ICloneable, IComparable
	{
		ISettingsPack Settings { get; }

		IMethodPackage SemanticPackage { get; }

		CohortType MethodCohortType { get; }

		string id		{ get; }

		string Title	{ get; }
		string Alias	{ get; }

		string Comment	{ get; }

		string Assembly { get; }

		bool IsComplex { get; }
		ISimpleMethodWithSettings[] SubmethodsWithSettings { get; }

		string Info		{ get; }

		string InfoURL { get; }

		string Vendor	{ get; }

		string VendorPhone { get; }

		string VendorURL { get; }

		string Version	{ get; }
	}
	#endregion // IMethodInfo
	#endregion // Interfaces

}
