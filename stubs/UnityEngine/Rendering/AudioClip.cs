// Stand-in for UnityEngine's AudioClip: a named sound asset (nothing is decoded or played).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name)
        {
            this.name = name;
        }
    }
}
