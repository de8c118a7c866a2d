/*
 * Declares two exceptions for device initialization. One only signals that the user asked for a
 * retry. The other is built only through its factory methods, which choose a localized message for
 * a local or remote workstation and keep the cause as the inner exception.
 */
using System;

using TorreNia.LanveMex.common.network;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
    public class DeviceInitializationRetryRequestedByUserException : Exception
    {
        public DeviceInitializationRetryRequestedByUserException()
        {
        }
    }
    public class DeviceNotFoundOnWorkstationException : Exception
    {
        public static DeviceNotFoundOnWorkstationException NotFoundOnLocalMachine(Exception innerException)
        {
            return new DeviceNotFoundOnWorkstationException(resources.device_not_found_local, innerException);
        }
        /// <summary>
        /// The computer is placed into the message template through string.Format, so its string
        /// form appears in the text.
        /// </summary>
        public static DeviceNotFoundOnWorkstationException NotFoundOnRemoteMachine(Computer c, Exception innerException)
        {
            return new DeviceNotFoundOnWorkstationException(string.Format(resources.device_not_found_remote_template, c), innerException);
        }
        private DeviceNotFoundOnWorkstationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
