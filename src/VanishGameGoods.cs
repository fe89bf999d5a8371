/*
 * Prepares a sliceable game object according to its GoodsType. When it is sliced, each resulting
 * piece with a Rigidbody2D becomes a falling body whose mass follows its share of the original
 * area. Start runs InitBasicGoods, which records the starting mass and world area. The slice
 * handler copies those values onto each piece and sets allowInit false, so a piece skips
 * InitBasicGoods and keeps them. Vanish-type pieces call DestroyFunction after vanishTime, which
 * removes them unless they are marked main.
 */
using System.Linq;
using UnityEngine;
using com.puzzle.minigame.bases;
using com.puzzle.minigame.manager;
using com.puzzle.minigame.views;
using com.puzzle.minigame.framework.view;
using com.puzzle.minigame.framework.models;
using com.puzzle.minigame.model;

public class VanishGameGoods : IGameItem
{
    /// <summary>
    /// originMass and originSize describe the unsliced object. Pieces inherit them, so later slices
    /// still divide against the first shape.
    /// </summary>
    private float originMass;
    private double originSize;
    private GameObject sprite;
    public GoodsType type;
    bool isMainObj;
    bool statiFragment = false;

    private float massMin = 0.1f;
    private float vanishTime = 0.5f;

    private bool allowInit = true;
    //initializes base item
    private void InitBasicGoods()
    {
        if (!allowInit)
            return;
        isMainObj = true;

        if (type != GoodsType.NoSliceComponent)
        {
            if (!GetComponent<Slicer2D>())
            {
                gameObject.AddComponent<Slicer2D>();
            }
        }
        else
        {
            Destroy(GetComponent<Slicer2D>());
        }
        statiFragment = false;
        if (GetComponent<Rigidbody2D>() && GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Static)
        {
            // Records that the object began static. Start applies Static again after hooking up
            // the slicer, and pieces inherit the flag.
            statiFragment = true;
        }
        if (null != GetComponent<Rigidbody2D>())
        {
            originMass = GetComponent<Rigidbody2D>().mass;
            GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            // An originSize of 0 means not measured yet. The first polygon of the object's shape
            // is taken to world space and its area used.
            if (originSize == 0)
            {
                originSize = Polygon2DList.CreateFromGameObject(gameObject)[0].ToWorldSpace(transform).GetArea();
            }
        }
        if (type == GoodsType.AnotherLayer && GetComponent<Slicer2D>())
        {
            // AnotherLayer objects are sliced on Layer2.
            GetComponent<Slicer2D>().slicingLayer = Slicing2DLayer.Layer2;
        }
    }


    // Use this for initialization
    protected virtual void Start()
    {
        InitBasicGoods();
        Slicer2D slicer = gameObject.GetComponent<Slicer2D>();
        if (null != slicer)
            slicer.AddResultEvent(SlicerEvent);

        if (statiFragment && GetComponent<Rigidbody2D>())
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }

    //called when this obj is sliced
    protected virtual void SlicerEvent(Slice2D slice)
    {
        bool playAudio = false;
        foreach (GameObject gameObject in slice.gameObjects)
        {
            if (gameObject.GetComponent<Rigidbody2D>())
            {
                var newPoly = gameObject.GetComponent<Slicer2D>().GetPolygon().ToWorldSpace(gameObject.transform);
                var newArea = newPoly.GetArea();

                gameObject.GetComponent<Rigidbody2D>().gravityScale = 1;
                // Worked example: with original area 4 and mass 2, a piece of area 1 gets 1/4 * 2
                // = 0.5. A sliver of area 0.1 would get 0.05 and is raised to massMin, 0.1.
                gameObject.GetComponent<Rigidbody2D>().mass = Mathf.Max(massMin, (float)(newArea / originSize) * originMass);
                // Pieces not marked main may move and rotate freely.
                if (!gameObject.GetComponent<VanishGameGoods>().isMainObj)
                    gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                if (statiFragment)
                {
                    gameObject.GetComponent<VanishGameGoods>().statiFragment = statiFragment;
                }
                if (type == GoodsType.Vanish)
                {
                    // Invoke by name calls DestroyFunction after 0.5 s. That call removes the
                    // piece only if it is not marked main.
                    gameObject.GetComponent<VanishGameGoods>().Invoke("DestroyFunction", vanishTime);
                }

                if (type == GoodsType.NoVanish)
                {
                    playAudio = true;
                }
                // Switches back to Discrete, from the Continuous mode set in InitBasicGoods.
                gameObject.GetComponent<Rigidbody2D>().collisionDetectionMode =
                    CollisionDetectionMode2D.Discrete;
            }
            // These lines run for every piece, including ones without a Rigidbody2D. Each piece is
            // expected to carry a VanishGameGoods component.
            gameObject.GetComponent<VanishGameGoods>().allowInit = false;
            gameObject.GetComponent<VanishGameGoods>().originMass = originMass;
            gameObject.GetComponent<VanishGameGoods>().originSize = originSize;
            // Strips the Weight component and any HingeJoint2D from every piece.
            Destroy(gameObject.GetComponent<Weight>());
            Destroy(gameObject.GetComponent<HingeJoint2D>());
        }
        if (playAudio)
        {
            // The fracture sound plays once per slice, however many NoVanish pieces result.
            AudioManager.instance.PlayEffectMusic("Sfx_fracture", false);
        }
    }

    private void OnLink()
    {
        // Marks this object as main, which exempts it from DestroyFunction.
        isMainObj = true;
    }

    void DestroyFunction()
    {
        if (!isMainObj)
        {
            Destroy(gameObject);
        }
    }
}
