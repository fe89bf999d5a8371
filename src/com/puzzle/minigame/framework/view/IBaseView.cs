/*
 * Abstract MonoBehaviour base for views that holds the instantiated root, settable only by
 * subclasses, and declares open and close.
 */
using UnityEngine;
using UnityEngine.UI;
namespace com.puzzle.minigame.framework.view
{
    using com.puzzle.minigame.framework.models;

    public abstract class IBaseView : MonoBehaviour
    {
        public GameObject ViewRoot { get; protected set; }
        public abstract void OpenView();

        public abstract void CloseView();
    }
}
