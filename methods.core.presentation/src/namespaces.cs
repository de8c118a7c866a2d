// Namespaces of the presentation script library that files import (014 PresentationsContainer,
// 021 ScreenPresentation, 019 ProgramContext, 022 CustomCheckedTreeView, CloudsCtrl,
// StandardExternalScriptHandler) but from which they use no type.
namespace TorreNia.LanveMex.methods.core.presentation.script.repository { }
namespace TorreNia.LanveMex.methods.core.presentation.script.style { }
namespace TorreNia.LanveMex.methods.presentation.script.impl { }
namespace TorreNia.LanveMex.methods.core.presentation.script.controls.interfaces { }
namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart.axes { }
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces.constants { }
