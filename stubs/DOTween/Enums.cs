// DOTween stand-in: the enums of DG.Tweening that the game names (eases, loop kinds, path and
// rotation modes). Only the members the game uses, plus OutQuad, the ease a tween gets when none is
// set.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        OutQuad,
        OutCubic,
        OutQuart,
        OutExpo,
        InBack,
        OutBack,
        OutBounce,
        InOutBounce
    }

    /// <summary>Restart jumps back to the start, Yoyo plays back, Incremental keeps adding the change.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum PathType
    {
        CatmullRom
    }

    public enum PathMode
    {
        Sidescroller2D
    }

    public enum RotateMode
    {
        FastBeyond360,
        LocalAxisAdd
    }
}
