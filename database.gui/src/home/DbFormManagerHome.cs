using System;
using System.Windows.Forms;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.database.gui;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database.gui.home
{
	/// <summary>
	/// Database form manager for the personal version.
	/// </summary>
	public class DbFormManagerHome : DbFormManagerBase
	{
        /// <summary>
        /// Has no body; the connector used by CreateForm comes from the base class.
        /// </summary>
        public DbFormManagerHome()
        {
        }

        /// <summary>
        /// Create database form by type.
        /// </summary>
        /// <param name="formType">The database form type.</param>
        /// <param name="mode">GUI access mode.</param>
        /// <param name="AccessController">User rights controller.</param>
        /// <param name="owner">Database form owner.</param>
        /// <param name="formParam">Database form parameters.</param>
        /// <returns>Created database form.</returns>
        public override IDbForm CreateForm(DbFormType formType, GuiAccessMode mode, IAccessController AccessController,
            Form owner, object formParam)
        {
            if (DbFormType.SelectInspections == formType)
            {
                // The requested mode is ignored: the personal version always opens the dialog in
                // Edit mode. formParam must be a SelectInspectionsParams, otherwise the cast
                // throws InvalidCastException.
                DbForm form = new SelectInspectionsHome(m_Connector, GuiAccessMode.Edit, AccessController, (SelectInspectionsParams)formParam);
                // The form is initialized with its owner before it is returned, so callers receive
                // a form that is ready to show.
                this.InitForm(form, owner);
                return form;
            }
            // Every form type other than SelectInspections is rejected with NotSupportedException.
            throw new NotSupportedException(string.Format(
                TorreNia.LanveMex.common.verification.StringsVerifier.ExceptionComment("Creation of form type '{0}' supported in personal version"),
                formType));
        }
	}
}
