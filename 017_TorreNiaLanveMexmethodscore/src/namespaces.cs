// Namespaces of methods.core that files import (017 interfaces, BasicDataProcessor, Test, MethodInfo,
// PPGRealtimePulseDetector, BasicReport, ReportRenderSiteAdaptor, DataProcessorUnitTestUtil; 014 Presentation,
// MethodSetType; 019 DatabaseHelper; 021 OldVcrPdsAdaptor; 023 DataPresentation, MethodFactory_Home,
// DataProcessor_Personal) but from which they use no type.
namespace TorreNia.LanveMex.methods.core.raw_data { }
namespace TorreNia.LanveMex.methods.core.results { }
namespace TorreNia.LanveMex.methods.core.impl.inquirer { }
namespace TorreNia.LanveMex.methods.core.variant { }
namespace TorreNia.LanveMex.methods.core.variable { }
namespace TorreNia.LanveMex.methods.core.exportimport { }
namespace TorreNia.LanveMex.methods.core.common { }
namespace TorreNia.LanveMex.methods.core.converter.importing { }
namespace TorreNia.LanveMex.methods.core.patient.validation { }
namespace TorreNia.LanveMex.methods.core.test.tasks { }
namespace TorreNia.LanveMex.methods.core.presentation.form { }
namespace TorreNia.LanveMex.methods.core.presentation.controls { }
namespace TorreNia.LanveMex.methods.core.presentation.screen.pro { }
namespace TorreNia.LanveMex.methods.core.presentation.Inputs { }
namespace TorreNia.LanveMex.methods.core.settings.custom { }
namespace TorreNia.LanveMex.methods.core.settings.collection { }
namespace TorreNia.LanveMex.methods.core.interaction.input { }
namespace TorreNia.LanveMex.methods.core.science.spectral { }
namespace TorreNia.LanveMex.methods.core.legacy { }
namespace TorreNia.LanveMex.methods.core.logging { }
namespace TorreNia.LanveMex.methods.core.physio { }
