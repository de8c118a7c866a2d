// The GUI tests share one application (main form, window manager, settings): run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ModuleInitializerAttribute : Attribute { }
}

namespace TorreNia.LanveMex.tests
{
	static class TestHome
	{
		/// <summary>Before any test runs, the settings folder of the program is pointed at a new temporary folder
		/// (once a process: a test's own application domain keeps it).</summary>
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			string current = System.Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			if (current != null && current.Contains("lanvemex-tests-"))
				return;
			string home = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lanvemex-tests-" + System.Guid.NewGuid().ToString("N"));
			System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(home, ".config"));
		}
	}
}
