/*
 * Enumerates five kinds of method set; with no explicit values, members number from zero in
 * declared order, so Dynamic is 0 and Raw is 4.
 */
using System.Windows.Forms;

using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.interaction.input;
using TorreNia.LanveMex.methods.core.presentation;
using TorreNia.LanveMex.methods.core.presentation.Inputs;
using TorreNia.LanveMex.methods.core.presentation.script;


namespace TorreNia.LanveMex.shell.physio.common.methods
{
	/// <summary>
	/// Describes the kinds of method sets
	/// </summary>
	public enum MethodSetType
	{
		Dynamic,
		Standard,
		Custom,
		ComplexMethod,
		Raw,
	}
}
