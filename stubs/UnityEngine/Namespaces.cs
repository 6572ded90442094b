// Stands in for the Unity engine: namespaces that the scripts name in a using directive while using
// none of their members.
namespace UnityEngine.SceneManagement { internal static class namespace_marker { } }
namespace UnityEngine.Events { internal static class namespace_marker { } }
namespace UnityEngine.Serialization { internal static class namespace_marker { } }
