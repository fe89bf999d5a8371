/*
 * Turns off global 2D gravity at Start so bodies drift without falling.
 */
using UnityEngine;

public class SliceroidsGameManager : MonoBehaviour
{
    private void Start()
    {
        Physics2D.gravity = Vector2.zero;
    }
}
