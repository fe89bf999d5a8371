/*
 * Wraps the object to the opposite edge of the orthographic camera view when it leaves on any
 * side.
 */
using UnityEngine;

public class SliceroidsKeepInScreen : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        // Half the visible width is orthographicSize × aspect; for example, a size of 5 at 16:9
        // gives ±8.89 around the camera.
        float aspect = (float)Screen.width / Screen.height;
        Vector3 pos = transform.position;

        // Each test reads the unchanged transform position, so x and y wrap independently and z is
        // kept.
        if (transform.position.x < Camera.main.transform.position.x - Camera.main.orthographicSize * aspect)
        {
            pos.x = Camera.main.transform.position.x + Camera.main.orthographicSize * aspect;
        }
        if (transform.position.y < Camera.main.transform.position.y - Camera.main.orthographicSize)
        {
            pos.y = Camera.main.transform.position.y + Camera.main.orthographicSize;
        }
        if (transform.position.x > Camera.main.transform.position.x + Camera.main.orthographicSize * aspect)
        {
            pos.x = Camera.main.transform.position.x - Camera.main.orthographicSize * aspect;
        }
        if (transform.position.y > Camera.main.transform.position.y + Camera.main.orthographicSize)
        {
            pos.y = Camera.main.transform.position.y - Camera.main.orthographicSize;
        }

        transform.position = pos;
    }
}
