/*
 * Loads Action objects from the database through the DataCollection base. Each constructor picks a
 * query and hands it to OpenReader, and GetObject turns each row into an Action looked up by its
 * UID. The second constructor joins the access rights of one object, and the bReadReadOnly flag
 * tells GetObject to copy each row's read-only mark onto its Action.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Text;

using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database.collections.security
{
    /// <summary>
    /// collection of Action object readed from database
    /// </summary>
    class ActionsDataCollection : DataCollection
    {
        // field
        bool bReadReadOnly;

        /// <summary>
        /// v 2.8 (read all)
        /// </summary>
        /// <param name="connector"></param>
        internal ActionsDataCollection(IDatabaseConnector connector)
        {
            // This query has no joined rights column, so GetObject must not look for
            // roAccessRight.
            bReadReadOnly = false;
            OpenReader(connector, "SELECT * FROM Actions");
        }// ActionsDataCollection

        /// <summary>
        /// v 3.0 (read objects from rights table)
        /// </summary>
        /// <param name="connector"></param>
        /// <param name="object_code">D,F,S,...</param>
        /// <param name="object_id">object's ID</param>
        internal ActionsDataCollection(IDatabaseConnector connector, char object_code, string object_id)
        {
            StringBuilder sb = new StringBuilder(256);
            sb.Append(" SELECT Actions.*, AccessRights.ReadOnly AS roAccessRight");
            sb.Append(" FROM Actions, AccessRights");
            sb.Append(" WHERE AccessRights.ActionID = Actions.ID");
            // Example: object_code 'D' and object_id "42" give ObjectCode='D' and ObjectID =42 and
            // Code = 1; any quote in the code is doubled.
            sb.Append(" and ObjectCode='").Append(object_code.ToString().Replace("'", "''")).Append('\'');
            // long.Parse throws on a null, empty or non-numeric id before any query is sent, so
            // only a number reaches the SQL text.
            sb.Append(" and ObjectID =").Append(long.Parse(object_id));
            sb.Append(" and Code = ").Append(1);

            // Set before OpenReader, so the flag already holds when rows are read.
            this.bReadReadOnly = true;
            OpenReader(connector, sb.ToString());
        }// ActionsDataCollection

        protected override object GetObject(IDataReader reader)
        {
            string uid = DbConnectionFactory.GetString(reader, "UID");
            // The row supplies only the UID; the Action itself comes from AccessController.
            TorreNia.LanveMex.security.Action action = AccessController.GetActionByUid(uid);

            if (this.bReadReadOnly)
            {
                object o = DbConnectionFactory.GetString(reader, "roAccessRight");
                // "Y" makes the Action read-only, any other non-null value makes it writable, and
                // a null column leaves ReadOnly as it was.
                if (o != null)
                    action.ReadOnly = (0 == o.ToString().CompareTo("Y")) ? true : false;
            }
            return action;
        }// GetObject
    }//end of class
}//end of namespace
