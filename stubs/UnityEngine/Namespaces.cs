// Stand-in for the game engine's UI, event, assertion and social namespaces: the game imports them but uses no type from them, so each holds one internal placeholder.
namespace UnityEngine.UI
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.EventSystems
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Events
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.Assertions
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespacePlaceholder
    {
    }
}
