/*
 * Lets callers catch an expired timeout apart from other LogicException failures; the constructors
 * only pass arguments to the base.
 */
using System;

namespace TorreNia.LanveMex.device.hardware
{
    public class TimeoutExpiredException : LogicException
    {
        /// <summary>
        /// Uses the base class's parameterless constructor.
        /// </summary>
        public TimeoutExpiredException()
        {

        }

        public TimeoutExpiredException(string message) : base(message)
        {

        }

        public TimeoutExpiredException(string message, Exception e) : base(message, e)
        {

        }
    }
}
