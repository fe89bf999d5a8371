/*
 * Tracks mouse drags in the GUI and logs left and right turns. When the mouse is released over
 * this bomb, it plays an effect, cuts a circle out of the slicable objects and destroys itself.
 * OnGUI runs the drag tracking and then refreshes the hover flag that a later release reads.
 * BombFunction does the cutting through the Slicer2D list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 拖动效果
/// 炸弹
/// 爆炸使得圆形范围内的物体分割
/// 超出范围的物体不影响（相交分割）
/// </summary>
public class Bomb : MonoBehaviour
{



    /// <summary>
    /// lastPos is the point of the last direction check and currentPos is the latest drag point,
    /// both in GUI coordinates from Event.current.
    /// </summary>
    private Vector2 lastPos;

    private Vector2 currentPos;

    /// <summary>
    /// 左右运动
    /// </summary>
    private enum slideVector
    {
        nullVector,
        left,
        right
    }

    private slideVector currentVector;

    private float timer;

    /// <summary>
    /// Seconds of dragging that must build up before the direction is compared again.
    /// </summary>
    public float offsetTime = 0.01f;

    void Start()
    {
    }


    /// <summary>
    /// 拖动函数
    /// </summary>
    void OnGUI()
    {
        if (Event.current.type == EventType.MouseDown)
        {
            lastPos = Event.current.mousePosition;
            currentPos = Event.current.mousePosition;
            timer = 0f;
            Debug.Log("Click begin && Drag begin");
        }

        if (Event.current.type == EventType.MouseDrag)
        {
            currentPos = Event.current.mousePosition;
            timer += Time.deltaTime;
            if (timer > offsetTime)
            {
                if (currentPos.x < lastPos.x)
                {
                    // When the direction is unchanged, returning leaves lastPos and timer as they
                    // are, so the next drag event compares against the same start point; it also
                    // skips the hover update below.
                    if (currentVector == slideVector.left)
                    {
                        return;
                    }
                    else
                    {
                        currentVector = slideVector.left;
                        Debug.Log("Turn left");
                    }
                }

                if (currentPos.x > lastPos.x)
                {
                    if (currentVector == slideVector.right)
                    {
                        return;
                    }
                    else
                    {
                        currentVector = slideVector.right;
                        Debug.Log("Turn right");
                    }
                }

                lastPos = currentPos;
                timer = 0;
            }
        }

        if (Event.current.type == EventType.MouseUp)
        {
            currentVector = slideVector.nullVector;
            Debug.Log("Click over && Drag over");
            // The bomb goes off only on a release while the cursor is over this bomb.
            if (Bomb_click)
            {
                BombFunction();
            }
        }

        // This runs after the release check, so a release acts on the hover state set by an
        // earlier OnGUI call.
        UpdateTheMouse();
    }

    //选中炸弹
    bool Bomb_click;

    void UpdateTheMouse()
    {
        // A zero-length ray from the cursor's world point works as a point test for the collider
        // under the cursor.
        var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        Bomb_click = false;
        if (hit.collider != null)
        {
            if (hit.collider.gameObject == gameObject)
            {
                Bomb_click = true;
            }
        }
    }

    void BombFunction()
    {
        Vector2D bombPos = new Vector2D(this.transform.position);
        GameObject bombEffect = Instantiate(Resources.Load<GameObject>("effects/Prefabs/Effects_Boom"));
        bombEffect.transform.position = new Vector3((float)bombPos.x, (float)bombPos.y, 0);
        Destroy(bombEffect, 2f);
        // Circles made here get 15 vertices; the default is set back to 25 at the end.
        Polygon2D.defaultCircleVerticesCount = 15;
        Polygon2D cutPolygon = Polygon2D.Create(Polygon2D.PolygonType.Circle, 2f);

        // After the 2-unit cut, each result polygon that PolyInPoly puts inside this wider
        // 2.5-unit circle is dropped, so only pieces reaching beyond it stay.
        Polygon2D outerCircle = Polygon2D.Create(Polygon2D.PolygonType.Circle, 2.5f);
        Polygon2D outerArea = new Polygon2D();
        foreach (Vector2D vec in outerCircle.pointsList)
        {
            outerArea.AddPoint(new Vector2D(vec + bombPos));
        }

        Polygon2D cutArea = new Polygon2D();
        foreach (Vector2D vec in cutPolygon.pointsList)
        {
            cutArea.AddPoint(new Vector2D(vec + bombPos));
        }

        foreach (Slicer2D slicer in Slicer2D.GetList())
        {
            Slice2D slice = slicer.PolygonSlice2(cutArea);
            if (slice.polygons.Count > 0)
            {
                // The loop runs over a copy, so polygons can be removed from slice.polygons during
                // it.
                foreach (Polygon2D polygon in new List<Polygon2D>(slice.polygons))
                {
                    if (outerArea.PolyInPoly(polygon))
                    {
                        slice.polygons.Remove(polygon);
                    }
                }

                if (slice.polygons.Count > 0)
                {
                    slicer.PerformResult(slice.polygons, new Slice2D());
                }
                else
                {
                    // Every result piece lay inside the blast circle, so the whole object is
                    // removed.
                    Destroy(slicer.gameObject);
                }
            }
        }

        // Destroy takes effect at the end of the frame, so the line after it still runs.
        Destroy(this.gameObject);
        Polygon2D.defaultCircleVerticesCount = 25;
    }
}
