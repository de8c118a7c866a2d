// Namespaces of the monitor that files import (024 ChannelViewSettingsCtrl and ExtendedChannelViewSettingsCtrl,
// 017 BasicDataProcessor) but from which they use no type.
namespace TorreNia.LanveMex.monitor.util { }
namespace TorreNia.LanveMex.monitor.binary { }
