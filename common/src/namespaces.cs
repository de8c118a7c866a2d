// Namespaces of common that files import (007 App and ICustomizable, 002, 014, 015, 017, 018, 022,
// 024, 025) but from which they use no type.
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
