// Namespaces of the patient-side shell that files import (shell.physio.common AssignState, RunningTestData, PhysioMonitorHelper,
// Presentation; shell.personal PhysioGuiHelper and DatabaseHelper) but from which they use no type.
namespace TorreNia.LanveMex.shell.patient.common { }
namespace TorreNia.LanveMex.shell.patient.common.Helpers { }
namespace TorreNia.LanveMex.shell.patient.common.settings { }
