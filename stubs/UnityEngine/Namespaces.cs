// Stand-in for Unity's engine (UnityEngine): the sub-namespaces that a `using` names (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.UI.Extensions.Tween). No type of them is used; a namespace exists in an assembly only with a type in it, hence the marker types.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.EventSystems { internal static class NamespaceMarker { } }
namespace UnityEngine.UI.Extensions.Tween { internal static class NamespaceMarker { } }
