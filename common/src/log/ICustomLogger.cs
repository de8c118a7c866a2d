/*
 * Joins log4net's ILog and ILoggerWrapper contracts and adds a settable Enabled flag.
 */
using log4net;
using log4net.Core;

namespace TorreNia.LanveMex.common.log
{
	public interface ICustomLogger : ILog, ILoggerWrapper
	{
		bool Enabled {get; set;}
	}
}
