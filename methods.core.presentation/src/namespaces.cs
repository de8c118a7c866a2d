// Namespaces of the presentation script library that files import (shell.physio.common PresentationsContainer,
// methods.physio.cardio ScreenPresentation, shell.personal ProgramContext, methods.core.presentation CustomCheckedTreeView, CloudsCtrl,
// StandardExternalScriptHandler) but from which they use no type.
namespace TorreNia.LanveMex.methods.core.presentation.script.repository { }
namespace TorreNia.LanveMex.methods.core.presentation.script.style { }
namespace TorreNia.LanveMex.methods.presentation.script.impl { }
namespace TorreNia.LanveMex.methods.core.presentation.script.controls.interfaces { }
namespace TorreNia.LanveMex.methods.core.presentation.script.controls.chart.axes { }
namespace TorreNia.LanveMex.methods.core.presentation.script.interfaces.constants { }
