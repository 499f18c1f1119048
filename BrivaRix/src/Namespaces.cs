// Namespaces that files import and that hold nothing they use.
namespace BrivaRix.Common.Data { }
namespace BrivaRix.Common.DataConfig { }
namespace BrivaRix.CommonMgr { }
namespace BrivaRix.Language { }
namespace BrivaRix.Sound { }
namespace BrivaRix.CallaVik.DataEntity { }
namespace BrivaRix.HiGame.GamePlay.Mono.Part { }
namespace BrivaRix.HiGame.UI.Main { }
namespace BrivaRix.HiGame.UI.Setting { }
namespace HiGameDLL.UI { }
