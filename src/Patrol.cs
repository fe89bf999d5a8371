/*
 * Moves an object from its start position to a configured point and back with linear DOTween
 * tweens, either once or forever, and carries game items resting on it along vertically. Init uses
 * a kinematic Rigidbody2D tween when the object has a body and a transform tween otherwise.
 * FixedUpdate measures the body's velocity from its position change, so OnCollisionStay2D can give
 * that vertical speed to items in contact.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class Patrol : MonoBehaviour
{
    private ChapterConfig.GameItemConfig.ItemInfo _itemInfo;
    private Rigidbody2D _r2D;
    private Vector2 _lastPosition;
    private Vector2 _velocity;

    /// <summary>
    /// Must be called before anything moves; _itemInfo supplies the target, duration, delay and
    /// looping.
    /// </summary>
    public void Init(ChapterConfig.GameItemConfig.ItemInfo itemInfo)
    {
        _itemInfo = itemInfo;
        _r2D = this.gameObject.GetComponent<Rigidbody2D>();
        if (null == _r2D)
        {
            this.MoveDefault();
            return;
        }

        this.MoveByRigidBody2D();
    }

    void Start()
    {
        if (null == this._r2D) return;
        this._lastPosition = this._r2D.position;
    }

    private void FixedUpdate()
    {
        if (null == this._r2D) return;
        // The displacement over one physics step, divided by the step, gives units per second.
        this._velocity = (this._r2D.position - this._lastPosition) / Time.fixedDeltaTime;
        // Kept for the next step; for example, 0.1 units moved in a 0.02 s step gives 5 units per
        // second.
        this._lastPosition = this._r2D.position;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<IGameItem>())
        {
        }
    }
    
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (!collision.gameObject.GetComponent<IGameItem>()) return;

        // A contact counts only if its normal equals (0, -1) within Vector2's small == tolerance,
        // and the loop stops at the first such contact.
        var downwardContact = false;
        foreach (var contact in collision.contacts)
        {
            Debug.LogError(contact.normal);
            downwardContact = (contact.normal == new Vector2(0, -1));
            if (downwardContact) break;
        }

        if (!downwardContact) return;

        var body = collision.gameObject.GetComponent<Rigidbody2D>();
        
        var velocity = body.velocity;
        // Only the vertical speed is replaced, so the item keeps its own horizontal motion.
        velocity.y = this._velocity.y;
        
        body.velocity = velocity;
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<IGameItem>())
        {
        }
    }

    void MoveByRigidBody2D()
    {
        // The body is made kinematic so the tween drives it without gravity. Full kinematic
        // contacts keep collisions with other kinematic and static bodies raising the collision
        // callbacks.
        this._r2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        this._r2D.gravityScale = 0F;
        this._r2D.bodyType = RigidbodyType2D.Kinematic;
        this._r2D.useFullKinematicContacts = true;

        // The start position is captured before any tween runs and serves as the return target.
        var source = this._r2D.position;
        var target = this._itemInfo.patrolTo;

        Tweener toTarget = this._r2D.DOMove(target, this._itemInfo.patrolCompleteTime).SetEase(Ease.Linear).SetDelay(this._itemInfo.patrolDelay);
        Tweener back = this._r2D.DOMove(source, this._itemInfo.patrolCompleteTime).SetEase(Ease.Linear).SetDelay(this._itemInfo.patrolDelay);

        var sq = DOTween.Sequence();
        // -1 loops forever; otherwise the out-and-back sequence plays once.
        sq.Append(toTarget).Append(back).SetLoops(this._itemInfo.patrolLoop ? -1 : 1);
    }

    void MoveDefault()
    {
        Tweener toTarget = this.gameObject.transform.DOMove(this._itemInfo.patrolTo, this._itemInfo.patrolCompleteTime).SetEase(Ease.Linear)
            .SetDelay(this._itemInfo.patrolDelay);
        // transform.position is read now, before the first tween runs, so back returns to the
        // start.
        Tweener back = this
            .gameObject.transform.DOMove(this.gameObject.transform.position, this._itemInfo.patrolCompleteTime)
            .SetEase(Ease.Linear).SetDelay(this._itemInfo.patrolDelay);

        var sq = DOTween.Sequence();
        sq.Append(toTarget).Append(back).SetLoops(this._itemInfo.patrolLoop ? -1 : 1);
    }
}
