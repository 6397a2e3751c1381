// Stand-in for DOTween (tween library): the ease types the game names.
namespace DG.Tweening
{
    public enum Ease { Linear = 1, InCubic = 8 }
}
