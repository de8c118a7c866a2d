// Namespaces that C1Plotter imports but from which it uses no type. lanvemex.core declares them empty too, but an
// empty namespace does not reach another assembly, so this plug-in declares them for itself.
namespace TorreNia.LanveMex.device.logical.Model6200 { }
namespace TorreNia.LanveMex.device.logical.Model820 { }
namespace TorreNia.LanveMex.common.logging { }
