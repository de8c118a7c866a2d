// Namespaces of the monitor that files import (monitor ChannelViewSettingsCtrl and ExtendedChannelViewSettingsCtrl,
// methods.core BasicDataProcessor) but from which they use no type.
namespace TorreNia.LanveMex.monitor.util { }
namespace TorreNia.LanveMex.monitor.binary { }
