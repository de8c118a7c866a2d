// Namespaces of common that files import (common App and ICustomizable, database.gui, shell.physio.common, database, methods.core, methods.core.presentation,
// monitor, monitor.plotter) but from which they use no type.
namespace TorreNia.LanveMex.common.sys { }
namespace TorreNia.LanveMex.common.diagnostics { }
namespace TorreNia.LanveMex.common.language { }
namespace TorreNia.LanveMex.common.logging { }
namespace TorreNia.LanveMex.common.Logging { }
namespace TorreNia.LanveMex.common.exception { }
namespace TorreNia.LanveMex.common.collections { }
namespace TorreNia.LanveMex.common.util { }
namespace TorreNia.LanveMex.common.pds { }
namespace TorreNia.LanveMex.common.ApplicationsBase { }
namespace TorreNia.LanveMex.common.config.data { }
