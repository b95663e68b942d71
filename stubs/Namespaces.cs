// Stand-in for the outside namespaces the game scripts import (Dorretro, RestKit and
// Artngame.IndieVisibleScripts from third-party packages): empty declarations, so `using` works.
namespace Dorretro { }
namespace RestKit { }
namespace Artngame.IndieVisibleScripts { }
