/*
 * Moves a sprite along its own up axis once it is clicked, and destroys it after it leaves the
 * camera view by more than its own size. Awake sets the rigidbody mass, computes the view edges
 * from the main camera and checks the position once. FixedUpdate moves the rocket only after
 * OnMouseDown has set fire_switch, and repeats the out-of-view check each step.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
    public float Rocket_Speed;
    public float Rocket_Mass;
    private bool fire_switch;
    private Rigidbody2D rocket_rigibody;


    private float leftBorder;
    private float rightBorder;
    private float topBorder;
    private float downBorder;

    private float scence_width;
    private float scence_height;
    private float rocket_width;
    private float rocket_height;


    private void Awake()
    {
        Propulsion_Function();
        // Checks right after the borders are computed, so a rocket that starts beyond them is
        // removed at once.
        Out_Scene();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void FixedUpdate()
    {
        if (fire_switch)
        {
            // Translate takes local space by default, so local up is the rocket's own up axis.
            transform.Translate(Vector3.up * Time.deltaTime * Rocket_Speed);
        }

        Out_Scene();
    }

    //Rocket-related functions
    private void Propulsion_Function()
    {
        if (gameObject.GetComponent<Rigidbody2D>() != null)
        {
            rocket_rigibody = gameObject.GetComponent<Rigidbody2D>();
            rocket_rigibody.mass = Rocket_Mass;
        }

        // Calculate screen boundaries
        Vector3 rightTopCorner =
            Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(-Camera.main.transform.position.z)));
        leftBorder = Camera.main.transform.position.x - (rightTopCorner.x - Camera.main.transform.position.x);
        rightBorder = rightTopCorner.x;
        topBorder = rightTopCorner.y;
        downBorder = Camera.main.transform.position.y - (rightTopCorner.y - Camera.main.transform.position.y);
        scence_width = rightBorder - leftBorder;
        scence_height = topBorder - downBorder;
        // Requires a SpriteRenderer. Its world bounds pad the borders in Out_Scene.
        rocket_width = gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
        rocket_height = gameObject.GetComponent<SpriteRenderer>().bounds.size.y;
    }
    
    //Destroy when object moves out of the scene
    private void Out_Scene()
    {
        // With borders at -5 and 5 and a rocket width of 1, x must exceed 6 or fall below -6
        // before the rocket is destroyed.
        if (transform.position.x > (rightBorder + rocket_width) ||
            transform.position.x < (leftBorder - rocket_width)
            || transform.position.y > (topBorder + rocket_height) ||
            transform.position.y < (downBorder - rocket_height))
        {
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
    
    private void OnMouseDown()
    {
        // OnMouseDown needs a collider on this object. Nothing here turns firing off again.
        fire_switch = true;
    }
    
    private void OnWillRenderObject()
    {
    }
}
