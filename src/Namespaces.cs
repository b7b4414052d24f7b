// Namespaces that the game's files name in using lines and that hold nothing those files use.
namespace GALMEZA.Portable { }
namespace GALMEZA.Portable.Save { }
namespace PG.Mastermind { }
namespace PG.Portable.Tween { }
namespace PG.Utils { }
namespace PG.Utils.Glow { }
namespace PG.Utils.Services { }
namespace PG.Utils.Services.Abstract { }
namespace PG.Constants.Events { }
namespace PG.Constants.Prefab { }
namespace PG.Constants.Settings { }
namespace PG.Portable.Events { }
namespace UnityEngine.AI { }
