/*
 * Holds one check made of a field, a table, a field of that table, a flag saying whether the field
 * is an ID, and an error message. Both constructors fill every member through init.
 */
using System;

using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.database.gui
{
    public class OnDeleteCheckedItem
    {      
        public string Field;
        public string CheckedTableName; 
        public string CheckedTableNameField;
        /// <summary>
        /// The true default is always overwritten, because each constructor passes fieldIsID to
        /// init.
        /// </summary>
        public bool FieldIsID = true;
        public string ErrorMessage = String.Empty;

        public OnDeleteCheckedItem(string field, string table, string checked_field, bool fieldIsID)
        {
            // Passes null as the message, so with this constructor ErrorMessage ends up null
            // rather than empty, and code reading it must allow for null.
            init(field, table, checked_field, fieldIsID, null);
        }

        public OnDeleteCheckedItem(string field, string table, string checked_field, bool fieldIsID, string errorMessage)
        {
            init(field, table, checked_field, fieldIsID, errorMessage);
        }
        
        protected void init(string field, string table, string checked_field, bool fieldIsID, string errorMessage)
        {
            Field = field;
            FieldIsID = fieldIsID;
            CheckedTableName = table;
            CheckedTableNameField = checked_field;
            ErrorMessage = errorMessage;
        }
    } // class OnDeleteCheckedItem
} // namespace TorreNia.LanveMex.database.gui
