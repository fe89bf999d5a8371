// Stand-in for DOTween's enums (Ease, LoopType, RotateMode, PathType, PathMode, ScrambleMode): the values src names.

namespace DG.Tweening
{
    /// <summary>
    /// The easing curves src names. Unset means the default: OutQuad for a tweener, Linear for a sequence.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InOutSine,
        OutQuad,
        InBack,
        OutBack,
    }

    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Every other loop runs backwards.</summary>
        Yoyo,
        /// <summary>Each loop continues from where the previous one ended.</summary>
        Incremental,
    }

    public enum RotateMode
    {
        /// <summary>Turns the shortest way to the end angle.</summary>
        Fast,
        /// <summary>Turns by the full difference, so 720 makes two turns.</summary>
        FastBeyond360,
    }

    public enum PathType
    {
        Linear,
    }

    public enum PathMode
    {
        TopDown2D,
    }

    public enum ScrambleMode
    {
        Numerals,
    }
}
