// Namespaces the game's files import but take nothing from.
namespace uxLib.GUI { }
namespace uxLib.Globalization { }
namespace uxLib.Purchasing { }
