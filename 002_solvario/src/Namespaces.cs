// Namespaces that only `using` lines name: no type of theirs is used anywhere in the tree.
// Declared once here, empty, so those `using` lines compile.
// mt.* is the old name of prironor.*; the rest belong to libraries and tools the scripts no longer use.

namespace mt {}
namespace mt.util {}
namespace mt.net {}
namespace mt.network {}
namespace mt.touch {}
namespace mt.yt {}
namespace mt.yt.ui {}
namespace mt.scene.manager {}

namespace prironor.controls {}
namespace prironor.math {}
namespace prironor.ui.pack {}

namespace jp.co.dortedor {}
namespace dm {}
namespace dweb {}
namespace dtxml {}
namespace dtsyachi {}
namespace mIni {}
namespace ys.avatar {}
namespace Cute {}
namespace uGUI {}
namespace my4.json.serializer {}
namespace GameDataEditor {}
namespace solvario.display {}
namespace util.mcg {}
namespace mcg.sys {}
namespace CrowProject.Http.Wrapper {}
namespace ProjectDataBase {}

namespace qualanex.request {}
namespace qualanex.value {}
namespace qualanex.lib {}
namespace qualanex.component {}
namespace qualanex.ui {}
namespace qualanex.type {}
namespace qualanex.protocol {}
namespace qualanex.resource.avatar_member {}
namespace qualanex.resource.avatar_parts {}
