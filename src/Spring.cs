/*
 * Squashes a spring's middle and top parts with punch tweens when a VanishGameGoods object hits
 * it, and eases them back to rest when the object leaves. Awake finds both parts as siblings under
 * this object's parent.
 */
using DG.Tweening;
using UnityEngine;

public class Spring : MonoBehaviour
{
    private GameObject spring_meddle, spring_top;
    private Vector3 top_originPos = new Vector3(0, 0.472f, 0);
    private float duration = 0.2f;

    private void Awake()
    {
       
        spring_meddle = transform.parent.gameObject.transform.Find("spring_meddle").gameObject;
        spring_top = transform.parent.gameObject.transform.Find("spring_top").gameObject;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.gameObject.GetComponent<VanishGameGoods>())
        {
            // Punches last 0.2 s with vibrato 10 and elasticity 1: the middle squashes mostly
            // vertically while both parts dip 0.3 down.
            spring_meddle.transform.DOPunchScale(new Vector3(-0.1f, -0.7f, 0), duration, 10, 1);
            spring_top.transform.DOPunchPosition(new Vector3(0, -0.3f, 0), duration, 10, 1);
            spring_meddle.transform.DOPunchPosition(new Vector3(0, -0.3f, 0), duration, 10, 1);
        }


    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.transform.gameObject.GetComponent<VanishGameGoods>())
        {
           
            Reset();

        }
        


    }

    void Reset()
    {
        // The editor sends Reset too, before Awake has found the parts.
        if (null == spring_meddle) return;
        // The rest pose is unit scale, the middle at its local origin, and the top 0.472 above it.
        spring_meddle.transform.DOScale(Vector3.one, duration);
        spring_meddle.transform.DOLocalMove(Vector3.zero, duration);
        spring_top.transform.DOLocalMove(top_originPos, duration);
    }


}
