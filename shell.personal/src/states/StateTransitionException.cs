using System;

namespace TorreNia.LanveMex.shell.personal.states
{
	/// <summary>
	/// The current state refuses the requested transition.
	/// </summary>
	class StateTransitionException : Exception
	{
		public StateTransitionException()
		{
		}
	}
}
