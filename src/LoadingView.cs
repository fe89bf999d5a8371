/*
 * Shows a loading screen whose label cycles through "Now Loading" with one to three dots every
 * half second, while static methods let other code set a progress label and dismiss the screen;
 * after the first dismissal a static flag makes any later copy remove itself in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingView : MonoBehaviour
{
    /// <summary>
    /// 加载提示优化
    /// </summary>
    private static bool hasInit = false;


    [HideInInspector]
    public MyTweenControl myTween;

    private Text loadingText;
    private Text loadingProgressText;


    public static LoadingView instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // hasInit is set only by DestroyLoadingView, so a loading screen created after the first
        // one was dismissed destroys itself before looking up labels or starting the animation.
        if (hasInit)
        {
            GameObject.DestroyImmediate(this.gameObject);
            return;
        }

        Transform t = instance.gameObject.transform;
        loadingText = t.Find("progressBar/LoadingText").GetComponent<Text>();
        loadingProgressText = t.Find("progressBar/LoadingProgressText").GetComponent<Text>();

        StartCoroutine("ILoading");

    }

    IEnumerator ILoading()
    {

        int progress = 0;
        int pointNumber = 3;
        while (true)
        {
            progress++;
            System.Text.StringBuilder info = new System.Text.StringBuilder("Now Loading");
            // The dot count is progress % 3 + 1: progress 1 gives two dots, 2 gives three, 3 gives
            // one.
            for (int i = 0; i <= (progress % pointNumber); i++)
            {
                info.Append('.');
            }
            loadingText.text = info.ToString();
            yield return new WaitForSeconds(0.5f);
        }
    }

    //更新显示文本
    public static void UpdateLoadingText(string info)
    {
        if (null != instance && null != instance.loadingProgressText)
            instance.loadingProgressText.text = info;
    }

    public static void DestroyLoadingView()
    {
        if (null == instance)
        {
            instance = FindObjectOfType<LoadingView>();
        }

        if (null != instance)
        {
            instance.StopCoroutine("ILoading");
            instance.myTween.enabled = true;
            hasInit = true;
            GameObject.Destroy(instance.gameObject,0.5f);
        }
    }

    void OnDestroy()
    {
        instance = null;
    }
}
