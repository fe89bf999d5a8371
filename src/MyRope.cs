/*
 * Builds a rope from an anchor object to connectedBody out of small physics nodes, draws it with a
 * LineRenderer, and lets a slice cut it. Init steps from the anchor, creating a node every 0.25
 * units. Each node is jointed back to the previous one, and the last node is also jointed to the
 * connected body. Node masses are then set by walking the chain backward from lastRope. When a
 * node is sliced, BreakLine detaches the surviving nodes and, after a short Invoke delay, destroys
 * the nodes still chained from lastRope, while FixedUpdate redraws the line every physics step.
 */
using System.Collections.Generic;
using System.Linq;
using com.puzzle.minigame.views;
using DG.Tweening;
using UnityEngine;


public class MyRope : MonoBehaviour
{
    private GameObject anchorBody;
    public GameObject connectedBody;
    public bool autoInit;
    [SerializeField]
    private Material material;
    
    /// <summary>
    /// Node spacing, joint length, and the gap at which Init stops adding nodes.
    /// </summary>
    private const float lineCheckDistance = 0.25F;

    /// <summary>
    /// Joint of the most recently created chain node; SetLineMass and DestroyLineGroup start their
    /// backward walks here.
    /// </summary>
    private AnchoredJoint2D lastRope;

    /// <summary>
    /// Joints in creation order; the last node appears twice because it also holds the joint to
    /// connectedBody.
    /// </summary>
    private List<AnchoredJoint2D> nodes;
    
    
    private int ropeId;
    private GameObject prev;
    
    private Material ropeMaterial;
    private LineRenderer lineRender;

    /// <summary>
    /// The joint only limits the maximum distance, so linked nodes may move closer but never
    /// farther apart than distance. A new node has no Rigidbody2D yet; Unity adds one along with
    /// the joint because Joint2D requires it, so the GetComponent below finds it.
    /// </summary>
    private AnchoredJoint2D CreateJoint(GameObject gObject, Rigidbody2D connect, float distance)
    {
        var ndJoint = gObject.AddComponent<DistanceJoint2D>();
        ndJoint.connectedBody = connect;
        ndJoint.maxDistanceOnly = true;
        ndJoint.autoConfigureDistance = false;
        ndJoint.distance = distance;
        this.nodes.Add(ndJoint);
        var body = gObject.GetComponent<Rigidbody2D>();
        body.drag = 1.0F;
        
        return ndJoint;
    }

    /// <summary>
    /// Sets each node's mass to mass, never below 1, then moves to the first joint on the connected
    /// body and continues toward the anchor. The walk stops at a null joint, a missing connected
    /// body, or a body whose first joint is fromJoint itself.
    /// </summary>
    private void SetLineMass(float mass, AnchoredJoint2D fromJoint)
    {
        if (null == fromJoint)
        {
            return;
        }

        fromJoint.attachedRigidbody.mass = Mathf.Max(1.0F, mass);

        if ((null != fromJoint.connectedBody) 
            && (fromJoint.connectedBody.GetComponent<AnchoredJoint2D>() != fromJoint))
        {
            SetLineMass(mass, fromJoint.connectedBody.GetComponent<AnchoredJoint2D>());
        }
    }

    /// <summary>
    /// Recurses into the joint on the connected body before destroying lineNode's object. Only a
    /// node tagged CheckIgnore, as CreateLineNode tags them, passes the walk on, and the recursion
    /// ends at a missing connected body or joint.
    /// </summary>
    private void DestroyLineGroup(AnchoredJoint2D lineNode)
    {
        if (null == lineNode)
        {
            return;
        }

        if (lineNode.gameObject.CompareTag("CheckIgnore")
            && (null != lineNode.connectedBody)
            && (lineNode.connectedBody.GetComponent<AnchoredJoint2D>() != lineNode)
           )
        {
            var nextJoint = lineNode.connectedBody.GetComponent<AnchoredJoint2D>();
            DestroyLineGroup(nextJoint);
        }

        GameObject.Destroy(lineNode.gameObject);
    }

    private void BreakLine(Slice2D slice)
    {
        // Moves every surviving node out from under this rope object to its parent.
        foreach (var ndJoint in nodes)
        {
            if (null == ndJoint)
            {
                continue;
            }

            ndJoint.gameObject.transform.SetParent(this.transform.parent);
        }

        foreach (var go in slice.gameObjects)
        {
            GameObject.Destroy(go);
        }
        
        
        // Gives every node still linked from lastRope the minimum mass of 1.
        this.SetLineMass(1F, this.lastRope);
        
        // Invoke finds the method by name and can call only the parameterless overload. The delay
        // lets the objects destroyed just above be removed first, because Destroy only takes
        // effect after the current update.
        this.Invoke("DestroyLineGroup", Time.deltaTime);
    }

    private void DestroyLineGroup()
    {
        this.DestroyLineGroup(this.lastRope);
    }
    
    private GameObject CreateLineNode(Vector2D position, float distance)
    {
        // Taken before position is pushed below.
        var angle = Vector2D.Atan2(new Vector2D(connectedBody.transform.position), position);
        GameObject go = new GameObject();
        
        // Joint back to the previous node (the anchor for the first node), 0.25 long.
        this.lastRope = CreateJoint(go, 
            this.prev.GetComponent<Rigidbody2D>(),
            MyRope.lineCheckDistance);

        go.transform.parent = this.transform;
        go.transform.position = position.ToVector2();
        go.name = "Rope " + this.ropeId;
        go.tag = "CheckIgnore";
        // A radius of half the spacing makes the circles of neighbouring nodes, 0.25 apart, just
        // meet.
        var col = go.AddComponent<CircleCollider2D>();
        col.radius = distance / 2.0F;
        col.isTrigger = true;

        // Moves the caller's position 0.25 along angle; Init's loop relies on this to advance.
        position.Push(angle, MyRope.lineCheckDistance);
        this.prev = go;
        this.ropeId++;

        var slicer = go.AddComponent<Slicer2D>();
        // Slicing any single node calls BreakLine for the whole rope.
        slicer.AddResultEvent(new Slicer2D.Slice2DResultEvent(this.BreakLine));

        Debug.LogError("Create Rope");
        return go;
    }

    public void Init()
    {
        // Loaded before the connectedBody check, so it exists even when Init returns early.
        this.ropeMaterial = new Material(Resources.Load<Material>("materials/longropeMat"));

        if (null == this.anchorBody)
        {
            this.anchorBody = gameObject;
        }

        // Without a connected body, no nodes, line renderer or checker are made, and RenderNodes
        // returns at once because lineRender stays null.
        if (null == connectedBody)
        {
            return;
        }

        autoInit = false;
        nodes = new List<AnchoredJoint2D>();


        var position = new Vector2D(this.anchorBody.transform.position);

        if (null == material)
        {
            material = new Material(Shader.Find("Sprites/Default"));
        }
        else
        {
            material = new Material(material);
        }

        this.prev = anchorBody;
        this.ropeId = 1;

        GameObject lastNode = null;
        this.lastRope = null;
        // Adds one node per 0.25 step until the gap is no longer above 0.25. If each push closes
        // the gap by 0.25, a gap of 1.0 gives three nodes, at gaps 1.0, 0.75 and 0.5.
        while (Vector2D.Distance(position, new Vector2D(connectedBody.transform.position)) > MyRope.lineCheckDistance)
        {
            lastNode = this.CreateLineNode(position, MyRope.lineCheckDistance);
        }

        if (null != lastNode)
        {
            // Ties the final node to the connected body at half the spacing, 0.125.
            this.CreateJoint(lastNode, connectedBody.GetComponent<Rigidbody2D>(), MyRope.lineCheckDistance / 2.0F);
            if (nodes.Count > 0)
            {
                // Each node gets a tenth of the connected body's mass, at least 1: mass 20 gives 2
                // per node, and mass 5 gives 0.5, which is raised to 1.
                SetLineMass(this.connectedBody.GetComponent<Rigidbody2D>().mass / 10F, lastRope);
            }
        }

        // Parented under SceneGoods, which GameObject.Find must locate at this point.
        var checker = new GameObject("RopeChecker").AddComponent<RopeChecker>();
        checker.transform.SetParent(GameObject.Find("SceneGoods").transform);
        checker.Init(this.connectedBody.transform);
        checker.useAnchor = false;
        checker.changeParent = false;
        
        this.RenderInit();
    }

    private void RenderInit()
    {
        this.lineRender = this.gameObject.AddComponent<LineRenderer>();
        this.lineRender.material = this.ropeMaterial;
        this.lineRender.startWidth = 0.1F;
        this.lineRender.endWidth = 0.1F;
        

        this.lineRender.textureMode = LineTextureMode.Tile;

        if (null != this.anchorBody.GetComponent<SpriteRenderer>())
        {
            LayerManager.Instance.SetLayer(this.lineRender, LayerGroup.Default, -9);
        }
    }

    private void RenderNodes()
    {
        if (null == this.lineRender)
        {
            return;
        }

        // The rope line is drawn only while the level is playing.
        if (null != CuttingGame.instance
            && CuttingGame.instance.PlayState != PlayState.Playing)
        {
            this.lineRender.enabled = false;
            return;
        }

        // Points run from the anchor through the nodes in creation order to connectedBody. At the
        // first destroyed node the remaining nodes and the connected body are left off, so a cut
        // rope draws only the part still attached to the anchor.
        var points = new List<Vector3>();
        var breakLine = false;

        if (null != anchorBody)
        {
            points.Add(anchorBody.transform.position);
        }
        else
        {
            breakLine = true;
        }

        {
            foreach (var node in nodes)
            {
                if (null == node)
                {
                    breakLine = true;
                    break;
                }
                
                points.Add(node.transform.position);
            }
        }
        
        
        if ((null != connectedBody) && !breakLine)
        {
            points.Add(connectedBody.transform.position);
        }

        this.lineRender.positionCount = points.Count;
        this.lineRender.SetPositions(points.ToArray());
    }

    private void FixedUpdate()
    {
        this.RenderNodes();
    }

    private void Awake()
    {
    }

    void Start()
    {
        if (autoInit)
        {
            this.Init();
        }
    }
}
