using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("LanveMex personal")]
[assembly: AssemblyProduct("LanveMex")]
[assembly: AssemblyCompany("TorreNia")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")]
