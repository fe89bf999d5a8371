// Stand-in for DOTween's DG.Tweening.Core and DG.Tweening.Core.Enums namespaces: the getter/setter delegates of DOTween.To.

namespace DG.Tweening.Core
{
    /// <summary>Reads the value a tween drives.</summary>
    public delegate T DOGetter<out T>();

    /// <summary>Writes the value a tween drives.</summary>
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Core.Enums
{
    // src imports this namespace without naming anything from it; a namespace only exists
    // in the compiled assembly when it holds a type.
    internal static class NamespaceHolder
    {
    }
}
