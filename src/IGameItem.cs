using UnityEngine;

public class IGameItem : MonoBehaviour
{
    /// <summary>
    /// An empty constructor; Unity creates MonoBehaviours itself.
    /// </summary>
    public IGameItem()
    {
    }
}
