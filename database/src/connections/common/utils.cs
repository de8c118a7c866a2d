/*
 * Chooses the password handed to the database engine: an empty user password is replaced by a
 * fixed built-in code, and anything else passes through unchanged.
 */
using System;
using System.Windows.Forms;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.settings;
using TorreNia.LanveMex.common.verification;


using TorreNia.LanveMex.database.connections.common;
using TorreNia.LanveMex.database.connections.msaccess;
using TorreNia.LanveMex.database.connections.vistadb;

namespace TorreNia.LanveMex.database.connections.common
{
    class Utils
    {
        public static string DefaultScramblingCode
        {
            get { return @"DB_PASSWORD_PLACEHOLDER"; }
        }
        public static string GetDbmsPasswordFromUserPassword(string UserSuggestedPassword)
        {
            // Null does not count as empty here, so a null password comes back as null rather than
            // the default code.
            if ((UserSuggestedPassword != null) && (UserSuggestedPassword == String.Empty))
                return DefaultScramblingCode;
            else
                return UserSuggestedPassword;
        }// GetDbmsPasswordFromUserPassword 
    }
}
