// Namespaces of the device layer that files import (device rb_18 Device, shell.physio.common DeviceHelper and DatabaseHelper,
// methods.core BasicDataProcessor, monitor PhysioDataDispatcher and PhysioMonitor, monitor.plotter C1Plotter) but from which they use no type.
namespace TorreNia.LanveMex.device.commands { }
namespace TorreNia.LanveMex.device.functions { }
namespace TorreNia.LanveMex.device.resources { }
namespace TorreNia.LanveMex.device.processing.filters { }
namespace TorreNia.LanveMex.device.protocol.rb_18.ng { }
namespace TorreNia.LanveMex.device.file_utils { }
namespace TorreNia.LanveMex.device.hardware.capability { }
namespace TorreNia.LanveMex.device.hardware.devices { }
namespace TorreNia.LanveMex.device.hardware.settings { }
namespace TorreNia.LanveMex.device.hardware.test { }
namespace TorreNia.LanveMex.device.logical.exceptions { }
namespace TorreNia.LanveMex.device.logical.Model6200 { }
namespace TorreNia.LanveMex.device.logical.Model820 { }
