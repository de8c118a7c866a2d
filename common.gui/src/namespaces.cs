// Namespaces of common.gui that files import (common.gui ComboControlBase, database.gui SelectInspections,
// database DbForm and FileDatabaseParameters) but from which they use no type.
namespace TorreNia.LanveMex.common.gui.forms.dialogs { }
namespace TorreNia.LanveMex.common.gui.Dialogs { }
namespace TorreNia.LanveMex.common.gui.controls.tree { }
namespace TorreNia.LanveMex.common.gui.converters { }
namespace TorreNia.LanveMex.common.gui.settings { }
namespace TorreNia.LanveMex.common.gui.calendar { }
namespace TorreNia.LanveMex.common.gui.data { }
namespace TorreNia.LanveMex.common.gui.SeekBar { }
namespace TorreNia.LanveMex.common.gui.valuesselection.DataStoreSelectMethod { }
