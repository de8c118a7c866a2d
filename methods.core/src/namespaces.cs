// Namespaces of methods.core that files import (methods.core interfaces, BasicDataProcessor, Test,
// BasicReport, ReportRenderSiteAdaptor, DataProcessorUnitTestUtil; shell.physio.common Presentation, MethodSetType) but from which
// they use no type.
namespace TorreNia.LanveMex.methods.core.raw_data { }
namespace TorreNia.LanveMex.methods.core.results { }
namespace TorreNia.LanveMex.methods.core.impl.inquirer { }
namespace TorreNia.LanveMex.methods.core.variant { }
namespace TorreNia.LanveMex.methods.core.variable { }
namespace TorreNia.LanveMex.methods.core.exportimport { }
namespace TorreNia.LanveMex.methods.core.converter.importing { }
namespace TorreNia.LanveMex.methods.core.patient.validation { }
namespace TorreNia.LanveMex.methods.core.test.tasks { }
namespace TorreNia.LanveMex.methods.core.presentation.form { }
namespace TorreNia.LanveMex.methods.core.presentation.Inputs { }
namespace TorreNia.LanveMex.methods.core.settings.custom { }
namespace TorreNia.LanveMex.methods.core.interaction.input { }
namespace TorreNia.LanveMex.methods.core.physio { }
