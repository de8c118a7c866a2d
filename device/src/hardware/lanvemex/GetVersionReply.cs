using System;

namespace TorreNia.LanveMex.device.hardware.lanvemex
{
    /// <summary>
    /// A response to the get version command.
    /// </summary>
    public class GetVersionReply : CommandReply
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetVersionReply"/> class.
        /// </summary>
        /// <param name="result">if set to <c>true</c> [result].</param>
        /// <param name="data">The data.</param>
        public GetVersionReply(bool result, string data) : base(result, data) { }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <returns>
        /// The name of the command
        /// </returns>
        public override string GetName()
        {
            // typeof(...).Name yields the bare class name "GetVersionReply", without namespace,
            // and stays correct if the class is renamed through refactoring.
            return typeof(GetVersionReply).Name;
        }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <returns>
        /// type of parameter the reply data should be
        /// </returns>
        public override Type GetParameterType()
        {
            // The version arrives as text, so callers should treat the reply data as a string
            // rather than parse it as a number.
            return typeof(string);
        }
    }
}
