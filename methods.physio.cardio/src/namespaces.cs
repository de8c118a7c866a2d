// Namespaces of the cardio method that files import (Method_Base, TestSettingsSupport_Base, Test, HomeTest;
// shell.personal DatabaseHelper, ProgramContext) but from which they use no type; an empty namespace of lanvemex.core
// (methods.core.presentation's presentation.script.style, which ScreenPresentation imports) is not seen from this assembly.
namespace TorreNia.LanveMex.methods.physio.cardio.monitor_plugin { }
namespace TorreNia.LanveMex.methods.physio.cardio.settings.ui { }
namespace TorreNia.LanveMex.methods.physio.cardio.settings.ui.progress { }
namespace TorreNia.LanveMex.methods.physio.cardio.test.generic { }
namespace TorreNia.LanveMex.methods.physio.cardio.utils { }
namespace TorreNia.LanveMex.methods.physio.cardio.testresults { }
namespace TorreNia.LanveMex.methods.core.presentation.script.style { }
