/*
 * Pressing Q saves a half-size PNG capture of the main camera to persistent storage, then logs the
 * elapsed real time and the file path.
 */
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using UnityEngine;

public class TestScreenShot : MonoBehaviour
{
    

    System.Collections.IEnumerator SavePicFunction()
    {
        float startTime = Time.realtimeSinceStartup;
        yield return new WaitForEndOfFrame();
        float screenScale = 0.5f;
        // Half of 768 by 1368 gives a capture of 384 by 684.
        Rect rect = new Rect(0, 0, 768*screenScale, 1368*screenScale);
        Camera mainCam = CameraManager.getMain;
        RenderTexture rt = new RenderTexture((int) rect.width, (int) rect.height, 0);

        mainCam.targetTexture = rt;
        mainCam.Render();

        // ReadPixels reads from the active RenderTexture, so it must be set before reading.
        RenderTexture.active = rt;

        Texture2D ScreenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, false);
        
        ScreenShot.ReadPixels(rect, 0, 0);
        ScreenShot.Apply();  
        byte[] bytes = ScreenShot.EncodeToPNG();

        //在指定路径保存图片  
        string path=   Application.persistentDataPath + "/onMobileSavedScreen.png";
      

        // The camera and the active texture are detached before both textures are destroyed, which
        // lets the camera render to the screen again.
        mainCam.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(ScreenShot);
        GameObject.Destroy(rt);

        File.WriteAllBytes(path, bytes);  
        Debug.LogError((Time.realtimeSinceStartup - startTime)+" , "+path);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            StartCoroutine("SavePicFunction");
        }
    }
}
