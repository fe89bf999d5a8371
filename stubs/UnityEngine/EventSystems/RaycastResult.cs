// Stand-in for UnityEngine.EventSystems' RaycastResult: one UI object found under the pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
