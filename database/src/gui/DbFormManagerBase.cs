/*
 * Shared base for form managers. Init stores a connector and its open connection for subclasses to
 * use, CreateForm is left to each subclass, and InitForm gives new forms common window settings.
 * Init must follow a successful Connect on the connector, because it asks the connector for its
 * connection right away.
 */
using System.Windows.Forms;

using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.gui.DbGridFilters;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database.gui
{
    public abstract class DbFormManagerBase : IDbFormManager
    {
        protected System.Data.IDbConnection m_Connection;
        protected IDatabaseConnector m_Connector;


        public abstract IDbForm CreateForm(DbFormType formType, GuiAccessMode mode,
          IAccessController AccessController, System.Windows.Forms.Form owner, object formParam);

        public DbFormManagerBase()
        {

        }

        public virtual void Dispose()
        {
			// Only drops the references; the connection is neither closed nor disposed here and
			// stays with the connector.
			m_Connection = null;
			m_Connector = null;
        }

        public void Init(IDatabaseConnector connector)
        {
            m_Connector = connector;
            m_Connection = connector.GetConnection();
        }

        protected void InitForm(DbForm form, System.Windows.Forms.Form owner)
        {
            // A null form is ignored; otherwise the form is kept out of the taskbar, and an owner
            // is set only when one is given.
            if (form != null)
            {
                form.ShowInTaskbar = false;
                if (owner != null)
                {
                    form.Owner = owner;
                }
            }
        }

        public IDbGridFilterFormFactory GetDbFilterFormsFactory()
        {
            // Creates a new factory on every call.
            return new DbGridFilterFormFactory();
        }
    } // class DbFormManagerBase
} // end of namespace TorreNia.LanveMex.database.gui
