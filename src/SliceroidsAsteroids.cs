/*
 * Spawns four asteroids at Start. Each asteroid is a random polygon along the top of the view,
 * with a trigger collider, an outline renderer, a Rigidbody2D, an initial push and an untextured
 * Slicer2D.
 */
using UnityEngine;

public class SliceroidsAsteroids : MonoBehaviour
{
    private float spawnTimer;

    private void Start()
    {
        CreateAsteroid();
        CreateAsteroid();
        CreateAsteroid();
        CreateAsteroid();
    }

    private void Update()
    {
    }

    private void CreateAsteroid()
    {
        GameObject asteroid = new GameObject();

        asteroid.name = "Aseteroid";

        float aspect = (float)Screen.width / Screen.height;

        // The x value is random across the visible width (half-width is orthographicSize ×
        // aspect), and y is fixed at orthographicSize.
        asteroid.transform.position = new Vector2(Random.Range(-Camera.main.orthographicSize * aspect, Camera.main.orthographicSize * aspect), Camera.main.orthographicSize);
        Polygon2D poly = new Polygon2D();
        // The integer Random.Range returns steps of 10–44 degrees, so each polygon has between
        // about 9 and 36 vertices.
        for(float angle = 0; angle < 360.0f; angle += Random.Range(10, 45))
        {
            // Radii come out between 0.50 and 0.99, because the integer range stops at 99 and the
            // value is divided by 100; the constant converts degrees to radians.
            float len = Random.Range(50, 100);

            poly.AddPoint(Mathf.Cos(angle * 0.017453292f) * len / 100.0f, Mathf.Sin(angle * 0.017453292f) * len / 100.0f);
        }

        Collider2D col = poly.CreateCollider(asteroid);

        col.isTrigger = true;

        SliceroidsColliderLineRenderer2D lineRenderer = asteroid.AddComponent<SliceroidsColliderLineRenderer2D>();

        lineRenderer.color = new Color(0.21960784f, 1.0f, 0.9372549f, 1.0f);

        Rigidbody2D rigidbody = asteroid.AddComponent<Rigidbody2D>();

        // Pushes the asteroid with 100 units of force along the angle computed between the world
        // origin and its spawn point.
        rigidbody.AddForce(Vector2D.RotToVec(Vector2D.Atan2(new Vector2D(Vector2.zero), new Vector2D(asteroid.transform.position))).ToVector2() * 100.0f);
        Slicer2D slicer = asteroid.AddComponent<Slicer2D>();

        slicer.textureType = Slicer2D.TextureType.None;
    }
}
