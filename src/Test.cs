/*
 * A left mouse press sets Time.timeScale to 1 and a right press sets it to 0, and
 * OnApplicationPause logs an error-level message on both pause and resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class Test : MonoBehaviour
{
    private IEnumerator Start()
    {
        yield return null;
    }
   
    private void OnApplicationPause(bool pause)
    {
        Debug.LogError("Pause");
    }
    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Time.timeScale = 1;
        }
        if (Input.GetMouseButtonDown(1))
        {
            Time.timeScale = 0;
        }
    }
}
