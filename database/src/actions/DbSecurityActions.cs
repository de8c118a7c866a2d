/*
 * Declares the attribute that puts actions into the database-security group, with a localized
 * title and comment. Also declares the delete-test-results action, whose stacked attributes set
 * its group and its default access right for each kind of accessor.
 */
using System;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database.actions
{
    [AttributeUsage(AttributeTargets.Class)]
    class DbSecurityActionGroup : ActionGroupAttribute
    {
        internal DbSecurityActionGroup() 
        {
            m_title   = strings.DbSecurityActionGroupTitle;
            m_comment = strings.DbSecurityActionGroupComment;
        }
    }

    /// <summary>
    /// Physiologists and operators are allowed by default, and every other user is denied.
    /// </summary>
    [DbSecurityActionGroup]
    [DefaultAccessRight( DefaultAccessor.Physiologists, Access.Allow, true )]
    [DefaultAccessRight( DefaultAccessor.Operators, Access.Allow, true )]
    [DefaultAccessRight( DefaultAccessor.AllUsers, Access.Deny )]
    public class DeleteTestResultsAction : TorreNia.LanveMex.security.Action
    {
        public DeleteTestResultsAction()
        {
            // Fixed identifier string for this action; the title and comment come from localized
            // resources.
            m_id      = "{EBECC616-F154-4e8c-93AF-99DD19036A43}"; 
            m_title   = strings.DeleteTestResultsActionTitle; 
            m_comment = strings.DeleteTestResultsActionComment;
        }

        /// <summary>
        /// Shows the localized title wherever the action is turned into text.
        /// </summary>
        public override string ToString()
        {
            return m_title;
        }
    }
}
