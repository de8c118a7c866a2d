// Namespaces that shell.personal files import (MainForm, ProgramContext, DatabaseHelper, UserHelper) but from which
// they use no type.
namespace TorreNia.LanveMex.shell.personal.Util.Pin_EnterDialog { }
namespace TorreNia.LanveMex.shell.patient.common.settings { }
namespace TorreNia.LanveMex.shell.patient.common.gui { }
namespace TorreNia.LanveMex.database.utils { }
namespace TorreNia.LanveMex.database.dictionary_file_table_record { }
namespace TorreNia.LanveMex.security.db { }
namespace TorreNia.LanveMex.security.forms { }
namespace TorreNia.LanveMex.security.gui.common { }
namespace TorreNia.LanveMex.methods.core.settings.collection { }
namespace TorreNia.LanveMex.methods.physio.cardio.testresults { }
namespace TorreNia.LanveMex.methods.physio.cardio.utils { }
namespace TorreNia.LanveMex.methods.presentation.script.impl { }
namespace TorreNia.LanveMex.pds.common.pds_import.gui.forms { }
namespace TorreNia.LanveMex.common.data.props.information { }
