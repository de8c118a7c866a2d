/*
 * Exception with an empty message that only wraps the inner exception it is given.
 */
using System;

namespace TorreNia.LanveMex.database.connections
{
    public class IncorrectDbmsPasswordException : Exception
    {
        public IncorrectDbmsPasswordException(Exception InnerException)
            : base(string.Empty, InnerException)
        {
        }
    }

}
