/*
 * Lets callers catch command failures apart from other LogicException errors; adds no state of its
 * own.
 */
using System;

namespace TorreNia.LanveMex.device.hardware
{
    public class CommandException : LogicException
    {
        public CommandException()
        {

        }

        public CommandException(string message) : base(message)
        {

        }

        /// <summary>
        /// Keeps the underlying exception as the inner cause.
        /// </summary>
        public CommandException(string message, Exception e) : base(message, e)
        {

        }
    }
}
