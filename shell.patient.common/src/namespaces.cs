// Namespaces of the patient-side shell that files import (014 AssignState, RunningTestData, PhysioMonitorHelper,
// Presentation; 019 PhysioGuiHelper and DatabaseHelper) but from which they use no type.
namespace TorreNia.LanveMex.shell.patient.common { }
namespace TorreNia.LanveMex.shell.patient.common.Helpers { }
namespace TorreNia.LanveMex.shell.patient.common.settings { }
