// Stand-in for libraries the code names only in `using` lines: just their namespaces.
namespace ArabicSupport { internal class NamespaceMark { } }
namespace JsonFx.Json { internal class NamespaceMark { } }
namespace MiniJSON { internal class NamespaceMark { } }
namespace Facebook.MiniJSON { internal class NamespaceMark { } }
namespace TNetSdk { internal class NamespaceMark { } }
namespace UnityEngine.UI.Extensions { internal class NamespaceMark { } }
