using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exit tween of the loading view: when enabled it fades every image and text under it out, in
/// time for LoadingView.DestroyLoadingView, which removes the view 0.5 s later. Leave it
/// disabled in the scene.
/// </summary>
public class MyTweenControl : MonoBehaviour
{
    public float duration = 0.4f;

    private void OnEnable()
    {
        foreach (Image image in GetComponentsInChildren<Image>())
        {
            Color clear = image.color;
            clear.a = 0f;
            image.DOColor(clear, duration);
        }
        foreach (Text text in GetComponentsInChildren<Text>())
        {
            text.DOFade(0f, duration);
        }
    }
}
