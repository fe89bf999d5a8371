/*
 * Builds a chain of physics links between anchorBody and connectedBody once Init is called, and
 * lets slicing break the chain. Init places a new object every lineCheckDistance along the gap.
 * Each object is hinged to the one before it, and the last is also hinged to connectedBody. Each
 * link gets a line renderer that shares one material copy, plus a Slicer2D whose result event runs
 * BreakLine, which destroys the sliced pieces.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rope2D : MonoBehaviour {
    public GameObject anchorBody;
    public GameObject connectedBody;
    public Color color;
    public Material material;
    public float width = .5f;

    /// <summary>
    /// Holds the link hinges in placement order, followed by the extra hinge that ties the last
    /// link to connectedBody.
    /// </summary>
    private List<HingeJoint2D> nodes = new List<HingeJoint2D> ();
    private LineRenderer lineRender;
    /// <summary>
    /// Serves as both the spacing between links and the stopping distance from connectedBody.
    /// </summary>
    private float lineCheckDistance = 0.5f;

    public void Init() {
        if (null == anchorBody) {
            anchorBody = gameObject;
        }

        // Without a target, Init returns before nodes is reset or any link is created.
        if (null == connectedBody) {
            return;
        }

        nodes = new List<HingeJoint2D> ();
        Vector2D prevPos = new Vector2D (anchorBody.transform.position);

        if (null == material) {
            material = new Material (Shader.Find ("Sprites/Default"));
        } else {
            // The assigned material is copied, so all links of this rope share one instance that
            // is separate from the asset.
            material = new Material (material);
        }

        GameObject prevGO = anchorBody;
        int ndx = 1;
        GameObject gNew = null;
        // Links are placed until prevPos comes within 0.5 of connectedBody; for example, a
        // 2.2-unit gap gives links at 0, 0.5, 1.0 and 1.5.
        while (Vector2D.Distance (prevPos, new Vector2D (connectedBody.transform.position)) > lineCheckDistance) {
            double ang = Vector2D.Atan2 (new Vector2D (connectedBody.transform.position), prevPos);

            gNew = new GameObject ();
            HingeJoint2D jNew = gNew.AddComponent<HingeJoint2D> ();

            // The first link hinges to the anchor, and every later link hinges to the link placed
            // before it.
            jNew.connectedBody = prevGO.GetComponent<Rigidbody2D> ();
            gNew.transform.parent = transform;
            gNew.transform.position = prevPos.ToVector2 ();
            gNew.name = "Rope " + ndx;

            CircleCollider2D circleCollider = gNew.AddComponent<CircleCollider2D> ();
            circleCollider.radius = 0.25f;
           
            nodes.Add (jNew);
            prevPos.Push (ang, lineCheckDistance);
            
            prevGO = gNew;
            ndx++;

            JointLineRenderer2D jointLineRenderer = gNew.AddComponent<JointLineRenderer2D> ();
            jointLineRenderer.material = material;
            jointLineRenderer.lineWidth = width;

            Slicer2D slicer = gNew.AddComponent<Slicer2D> ();
            slicer.AddResultEvent (BreakLine);
        }

        // gNew stays null when the bodies start within lineCheckDistance, so no final hinge is
        // added.
        if (null != gameObject && null != gNew) {
            HingeJoint2D jNew = gNew.AddComponent<HingeJoint2D> ();
            jNew.connectedBody = connectedBody.GetComponent<Rigidbody2D> ();
            nodes.Add (jNew);
        }
    }

    private void BreakLine(Slice2D slice) {
        foreach (GameObject gameObject in slice.gameObjects) {
            Destroy(gameObject);
        }
    }

    void Awake() {
        lineRender = GetComponent<LineRenderer> ();

        if (null == lineRender) {
            lineRender = gameObject.AddComponent<LineRenderer> ();
        }
    }

    void Start () {
        
    }
	
    public void OnRenderObject() {
    }

    /// <summary>
    /// Returns two points, each offset by width on one side of pA, at right angles to the pA–pB
    /// angle.
    /// </summary>
    private Pair2D GetPair(Vector2 pA, Vector2 pB) {
        Vector2D p1 = new Vector2D(pA);
        
        double angle = Vector2D.Atan2(pA, pB);
        Vector2D p1n = p1.Copy();
        Vector2D p1m = p1.Copy();

        p1n.Push(angle - Mathf.PI / 2, width);
        p1m.Push(angle + Mathf.PI / 2, width);

        return new Pair2D(p1n, p1m);
    }
}
