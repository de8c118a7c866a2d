namespace TorreNia.LanveMex.methods.core.factory
{
	using methods.core.settings;
	using TorreNia.LanveMex.methods.core.package;

	#region Interfaces
	#region IMethodFactory Interface
	/// <summary>
	/// main method browsing interface, supposed to help perform a smooth transition
	/// from DLL-driven metod loading to the pluggable architecture - core part.
	/// * all plug-in components (modules) must implement this component
	/// </summary>
	//---------------------------------------------------------------------------
	public interface IMethodFactory
	{
		void		 Rescan();

		/// <summary>
		/// Registration is keyed by method id.
		/// </summary>
		void         RegisterMethod(string method_id, string registration_info);
		void         UnregisterMethod(string method_id, string registration_info);

		/// <summary>
		/// Creates a method by id; GetMethodInfo describes it without creating it.
		/// </summary>
		IMethod      CreateMethod(string method_id);

		IMethodInfo  GetMethodInfo(string method_id);

		/// <summary>
		/// Lists every method currently known to the factory.
		/// </summary>
		IMethodInfo[] GetAvailableMethods();
	}
	#endregion // MethodFactory Interface


	#region IModuleMethodBrowser Interface
	/// <summary>
	/// second method browsing interface, designed for the use by upper-level
	/// manager, which does the same as XXX.MethodInfo in stand-alone application.
	/// * all libraries (dll) that want to be available for the method factory
	/// must register with the help of this component
	/// </summary>
	//---------------------------------------------------------------------------
	public interface IModuleMethodBrowser
	{
		IModuleMethodFactory[] GetAvailableMethods();
	}
	#endregion // IModuleMethodBrowser Interface


	#region IModuleMethodFactory

	/// <summary>
	/// One per method in a module: creates that method and describes it.
	/// </summary>
	public interface IModuleMethodFactory
	{
		IMethod CreateMethod();
		IMethodInfo GetMethodInfo();
	}
	#endregion // IModuleMethodFactory
	#endregion // Interfaces

}
