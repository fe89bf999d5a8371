/*
 * Moves a bullet forward every frame and fades its outline after two seconds, then destroys it.
 * When it touches any non-Player collider, it explodes that collider's Slicer2D and removes
 * itself.
 */
using UnityEngine;

public class SliceroidsBullet : MonoBehaviour
{
    private float timer;
    private ColliderLineRenderer2D lineRenderer;

    private void Start()
    {
        lineRenderer = GetComponent<ColliderLineRenderer2D>();
        timer = Time.realtimeSinceStartup;
    }

    private void Update()
    {
        transform.Translate(0, 0.1f, 0);

        // Real time is used, so time scale has no effect; for example, at 2.5 s alpha is 0.5, and
        // past 3 s the bullet is destroyed.
        if (timer + 2f < Time.realtimeSinceStartup)
        {
            if (timer + 3f > Time.realtimeSinceStartup)
            {
                lineRenderer.color.a = timer + 3.0f - Time.realtimeSinceStartup;
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            return;
        }

        // The touched collider is expected to have a Slicer2D.
        Slicer2D slicer = collider.GetComponent<Slicer2D>();

        slicer.Explode();
        Destroy(gameObject);
    }
}
