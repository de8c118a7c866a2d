/*
 * Built-in script tied to a method id, serving named modules and flagging whether it is the
 * default.
 */
namespace TorreNia.LanveMex.methods.core.presentation.script.standard
{
	public interface IBuiltInScript
	{
		string MethodId { get; }

		IScript GetModule	(string ModuleName);
		string Name			{ get; }
		string Comment		{ get; }
		bool IsDefault		{ get; }
	}
}
