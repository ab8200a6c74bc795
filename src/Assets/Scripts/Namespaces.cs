// Namespaces that files import and from which nothing is used.
namespace Brisatec.U3D { }
namespace Brisatec.Actions { }
namespace WELVEREX.FX.WaterFX { }
namespace StringUtil { }
namespace BTHOR { }
