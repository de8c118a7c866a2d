/*
 * A form manager is given a database connector through Init. CreateForm then builds an IDbForm for
 * a DbFormType under a GuiAccessMode and an access controller, with an owner form and a free-form
 * parameter.
 */
using System;
using System.Windows.Forms;

using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.dictionaries;
using TorreNia.LanveMex.database.gui;
using TorreNia.LanveMex.database.gui.DbGridFilters;
using TorreNia.LanveMex.security;
using TorreNia.LanveMex.common.settings;

namespace TorreNia.LanveMex.database
{
	/// <summary>
	/// Summary description for IDbFormManager.
	/// </summary>
	public interface IDbFormManager : IDisposable
	{
		void Init( IDatabaseConnector connector );
		IDbForm CreateForm( DbFormType formType, GuiAccessMode mode, IAccessController AccessController, Form owner, object formParam );
		IDbGridFilterFormFactory GetDbFilterFormsFactory();
	}
}
