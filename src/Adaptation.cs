/*
 * Adapts the main camera to tall screens through one static call; screenPer stays 1 unless the
 * tall-screen branch runs.
 */
using UnityEngine;

public class Adaptation : MonoBehaviour
{
    public static int screenPer = 1; 
    public static void StartApaptation()
    {
        float screenProp = (float)Screen.height/Screen.width;
        Camera[] cameras = Camera.allCameras;
        // Example: 2340 by 1080 gives about 2.17 and takes this branch, while 1920 by 1080 gives
        // about 1.78 and keeps the defaults.
        if (screenProp > 1.8)
        {
           Camera.main.orthographicSize = 6f;
           screenPer = 2;
        }
    }

    // Update is called once per frame
    void Update ()
    {

    }
    
}
