// Namespaces of the physio shell that PresentationHelper imports but from which it uses no type.
namespace TorreNia.LanveMex.shell.physio.common.dbinterface { }
namespace TorreNia.LanveMex.shell.physio.common.dbinterface.Cache { }
