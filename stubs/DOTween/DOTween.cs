// Stand-in for DOTween (DG.Tweening), written for this build: src only has `using DG.Tweening;`
// lines and calls nothing from it. A namespace exists for the compiler only once it holds a type,
// so this placeholder is here for those lines to compile.
namespace DG.Tweening
{
    internal static class DOTweenPlaceholder
    {
    }
}
