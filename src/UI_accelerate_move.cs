/*
 * Slides the object in local space from Start_position to Stop_position when it starts, using the
 * chosen ease, loop count and delay, and fills in either end that is left at zero.
 */
using DG.Tweening;
using UnityEngine;

public class UI_accelerate_move : MonoBehaviour
{
    public Vector3 Start_position;
    public Vector3 Stop_position;
    public float move_timing;
    public forward ani_forward;
    public Ease move_ease;
    public int move_loop;
    public float delay_timing;

    // Start is called before the first frame update
    void Start()
    {
        accelerateMoveFunction();
    }

    private void accelerateMoveFunction()
    {
        // Zero means unset, so a start point of exactly (0,0,0) can't be chosen. For example,
        // ani_forward right with local position (100, 50, 0) starts at (860, 50, 0) and stops at
        // (100, 50, 0).
        if (Start_position == Vector3.zero)
        {
            if (ani_forward == forward.right)
            {
                Start_position=new Vector3(860,transform.localPosition.y,0);
            }
            else if (ani_forward == forward.left)
            {
                Start_position=new Vector3(-860,transform.localPosition.y,0);
            }
            else if (ani_forward == forward.up)
            {
                Start_position=new Vector3(transform.localPosition.x,860,0);
            }
            else if (ani_forward == forward.down)
            {
                Start_position=new Vector3(transform.localPosition.x,-860,0);
            }
           
        }

        if (Stop_position == Vector3.zero)
        {
            Stop_position = transform.localPosition;
        }
        
        // The jump happens at once, so the object sits at the start point during delay_timing.
        transform.localPosition = Start_position;
        transform.DOLocalMove(Stop_position, move_timing).SetEase(move_ease).SetLoops(move_loop).SetDelay(delay_timing);
    }

    //动画方向
    public enum forward
    {
        left,
        right,
        up,
        down
    }
}
