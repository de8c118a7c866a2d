namespace TorreNia.LanveMex.script
{
	/// <summary>
	/// Summary description for ParamKind.
	/// </summary>
	public enum ParamKind {General, Input, Output, Helper, Reference, None, Dependency, Global, References = Reference};
}
