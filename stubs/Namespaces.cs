// Stand-in for outside libraries whose namespaces the game imports but from which it calls nothing:
// DOTween (DG.Tweening) and FullSerializer. Each namespace holds only an internal marker so that the using compiles.
namespace DG.Tweening
{
    internal static class NamespaceMarker
    {
    }
}

namespace FullSerializer
{
    internal static class NamespaceMarker
    {
    }
}
