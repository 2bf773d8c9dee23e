// Namespaces that the game's files name in a using directive and that hold nothing the build needs.
namespace Helpers { }
namespace _NorvoTia_ { }
namespace RWorld.Common { }
