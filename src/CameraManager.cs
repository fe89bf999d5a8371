using System.Collections;
using System.IO;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;
using UnityEngine;

/// <summary>
/// The game's cameras: the main (game view) camera, the UI camera, the game view layer, and the
/// screenshot of a won level that the chapter list shows.
/// </summary>
public class CameraManager : MonoSingleton<CameraManager>
{
    /// <summary>
    /// Name of the scene object that carries the UI camera.
    /// </summary>
    private const string UICameraName = "UICamera";

    /// <summary>
    /// Layer of the goods in play, which the main camera draws.
    /// </summary>
    public string gameViewLayerName = "Default";

    private static Camera _uiCamera;

    /// <summary>
    /// The main camera (the enabled one tagged MainCamera).
    /// </summary>
    public static Camera getMain
    {
        get
        {
            return Camera.main;
        }
    }

    /// <summary>
    /// The camera on the "UICamera" object; the main camera when the scene has none.
    /// </summary>
    public static Camera getUICamera
    {
        get
        {
            if (null == _uiCamera)
            {
                GameObject go = GameObject.Find(UICameraName);
                if (null != go)
                {
                    _uiCamera = go.GetComponent<Camera>();
                }
            }
            return null != _uiCamera ? _uiCamera : Camera.main;
        }
    }

    /// <summary>
    /// Layer number of the game view layer.
    /// </summary>
    public int GameViewLayerNameToInt
    {
        get
        {
            int layer = LayerMask.NameToLayer(gameViewLayerName);
            // An unknown name gives -1, which is no layer; the goods then stay on Default (0).
            return layer < 0 ? 0 : layer;
        }
    }

    protected override void Init()
    {
    }

    protected override void DisInit()
    {
        _uiCamera = null;
    }

    /// <summary>
    /// File of the screenshot of a chapter, which ChooseChapter shows on its button.
    /// </summary>
    public static string ScreenShotPath(int chapterIndex)
    {
        return Application.persistentDataPath + "/onMobileSavedScreen" + chapterIndex + ".png";
    }

    /// <summary>
    /// After this frame is drawn, reads the screen into a texture of the screen's size and saves
    /// it as the PNG of the chapter being played.
    /// </summary>
    public IEnumerator SaveGameScreenShot()
    {
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D screenShot = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // With no active render texture, ReadPixels reads the screen.
        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenShot.Apply();
        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);

        string path = ScreenShotPath(Model<MyUserData>.Instance.UserNowChapterIndex);
        File.WriteAllBytes(path, bytes);
        Debug.Log("[CameraManager] screenshot saved to " + path);
    }
}
