/*
 * Listens for its own slice result. When sliced, it plays an explosion effect and cuts a circle of
 * radius 1.6 around itself out of every object in the slicer list. Pieces found inside a slightly
 * larger circle are dropped; an object left with no pieces is destroyed, and a cut object carrying
 * a Cat component ends the game. The bomb then destroys itself.
 */
using com.puzzle.minigame.views;
using UnityEngine;
using com.puzzle.minigame.framework.view;

public class MyBomb : IGameItem
{
    private Slicer2D slicer;

    // Use this for initialization
    void Start()
    {
        slicer = GetComponent<Slicer2D>();
        slicer.AddResultEvent(OnSlice);
    }

    private void ShowEffect()
    {
        GameObject effPrefab = (GameObject)Resources.Load("effects/Prefabs/Effects_Boom");
        GameObject eff = GameObject.Instantiate<GameObject>(effPrefab);
        eff.transform.position = transform.position;
        // The effect object removes itself after 2 seconds.
        Destroy(eff, 2);
    }

    private void OnSlice(Slice2D slice)
    {
        ShowEffect();
        BombBreak();
    }

    private void BombBreak()
    {
        Vector2D pos = new Vector2D(transform.position);
        float r = 1.6f;
        // The vertex count is a shared static setting. It is lowered to 15 while these circles are
        // built and set back to 25 at the end.
        Polygon2D.defaultCircleVerticesCount = 15;
        Polygon2D cutCircle = Polygon2D.Create(Polygon2D.PolygonType.Circle, r);
        // The discard circle has radius 1.6 * 1.25 = 2.0. Pieces that PolyInPoly reports inside it
        // are removed from the result.
        Polygon2D discardCircle = Polygon2D.Create(Polygon2D.PolygonType.Circle, (r * 1.25f));
        Polygon2D discardArea = new Polygon2D();

        // Circle points are centered on the origin, so each is shifted by the bomb's position.
        foreach (Vector2D pnt in discardCircle.pointsList)
        {
            discardArea.AddPoint(new Vector2D(pnt + pos));
        }

        Polygon2D cutArea = new Polygon2D();
        foreach (Vector2D pnt in cutCircle.pointsList)
        {
            cutArea.AddPoint(new Vector2D(pnt + pos));
        }

        foreach (var item in Slicer2D.GetList())
        {
            Slice2D res = item.PolygonSlice2(cutArea);
            if (res.polygons.Count > 0)
            {
                // Iterates over a copy, because pieces are removed from res.polygons inside the
                // loop.
                foreach (Polygon2D piece in new System.Collections.Generic.List<Polygon2D>(res.polygons))
                    if (discardArea.PolyInPoly(piece))
                        res.polygons.Remove(piece);
                if (res.polygons.Count > 0)
                {
                    item.PerformResult(res.polygons, new Slice2D());
                }
                else
                {
                    Destroy(item.gameObject);
                }

                // Runs for any object the circle cut, including one just passed to Destroy, since
                // Destroy takes effect at the end of the frame.
                if (item.gameObject.GetComponent<Cat>())
                {
                    CuttingGame.instance.GameOver();
                }
            }
        }

        Destroy(gameObject);
        Polygon2D.defaultCircleVerticesCount = 25;
    }
}
