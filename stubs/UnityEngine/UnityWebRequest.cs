// Stand-in for UnityEngine.Networking: src only imports the namespace (downloads use WWW), so it holds an empty type.
namespace UnityEngine.Networking
{
    public static class UnityWebRequest
    {
    }
}
