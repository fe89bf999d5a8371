/*
 * Pulls physics objects that enter its trigger, in one of two modes chosen in the inspector.
 * Trigger enter records each new object with a direction toward the magnet's start position, and
 * trigger exit forgets it. FixedUpdate pushes every recorded, still-movable object with a force
 * scaled by its mass. In BlackHole mode the object also gets a sideways velocity and spin; in
 * Magnet mode the force points along the magnet's -right axis, and touching the magnet freezes the
 * object.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class Magnet : MonoBehaviour
{
    /// <summary>
    /// Tracking record per object: Forward is the push direction, and MoveSwitch false stops
    /// further forces once the object is frozen.
    /// </summary>
    private class MagnetCheckObj
    {
        public readonly GameObject GameObject;
        public Vector2 Forward;
        public bool MoveSwitch;
        public readonly Rigidbody2D RigidBody2D;

        public MagnetCheckObj(GameObject gameObject, Vector2 forward, bool moveSwitch, Rigidbody2D rigidBody2D)
        {
            GameObject = gameObject;
            Forward = forward;
            MoveSwitch = moveSwitch;
            RigidBody2D = rigidBody2D;
        }
    }

    public enum MagneticType
    {
        BlackHole,
        Magnet
    }

    public MagneticType MagneticMode;
    public float MagStrength = 6;
    public float MagTorque = 3;
    private float _magneticDistance;
    private List<MagnetCheckObj> _goods;
    /// <summary>
    /// Captured once in Start, so the black-hole pull aims at where the magnet started even while
    /// it rocks.
    /// </summary>
    private Vector3 _magOriginPosition;
    private Rigidbody2D _rigidbody2D;


    private void Awake()
    {
        _goods = new List<MagnetCheckObj>();
        _rigidbody2D = GetComponent<Rigidbody2D>();
        if (null == _rigidbody2D)
        {
            _rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        }
    }

    private void Start()
    {
        if (ConfigSettings.Configs.EDITOR_MODEL)
        {
            Transform range = transform.Find("Range");
            if (null != range)
            {
                range.gameObject.SetActive(true);
            }
        }

        _magOriginPosition = transform.position;
        // A static body keeps the magnet itself from being moved by gravity or by the objects it
        // pulls.
        _rigidbody2D.bodyType = RigidbodyType2D.Static;
        switch (MagneticMode)
        {
            case MagneticType.BlackHole:
                // The Yoyo loop rocks the black hole back and forth toward -10 degrees, 0.1 s each
                // way.
                transform.DOLocalRotate(new Vector3(0f, 0f, -10f), 0.1f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo);
                if (gameObject.GetComponent<CircleCollider2D>() != null)
                {
                    _magneticDistance = gameObject.GetComponent<CircleCollider2D>().radius;
                }

                break;
            case MagneticType.Magnet:
                // Magnet mode expects a BoxCollider2D on the same object.
                _magneticDistance = gameObject.GetComponent<BoxCollider2D>().size.x;
                break;
        }
    }


    private void FixedUpdate()
    {
        UpdateMagnet();
    }

    private void UpdateMagnet()
    {
        if (null == _goods || _goods.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < _goods.Count; i++)
        {
            MagnetCheckObj obj = _goods[i];
            if (obj.MoveSwitch)
            {
                // Worked example: MagStrength 6 and a body of mass 2 give 6 * (2 * 0.05) = 0.6
                // force. Acceleration is therefore 0.3 for any mass, because force grows with
                // mass.
                float mass = obj.RigidBody2D.mass * 0.05f;
                switch (MagneticMode)
                {
                    case MagneticType.BlackHole:
                        // Lerp with t = 1 returns the target, so the velocity is replaced
                        // outright. The new velocity is Forward crossed with (0,0,0.1), which lies
                        // at right angles to the pull, times MagTorque. For Forward (1,0) and
                        // MagTorque 3 that gives (0,-0.3,0).
                        obj.RigidBody2D.velocity = Vector3.Lerp(
                            obj.RigidBody2D.velocity,
                            Vector3.Cross(obj.Forward, new Vector3(0, 0, 0.1f)) * MagTorque, 1);
                        // Forward is recomputed after the velocity is set. The sideways velocity
                        // therefore uses the previous step's direction, while the pull force below
                        // uses the new one.
                        obj.Forward = (_magOriginPosition - obj.GameObject.transform.position).normalized;
                        obj.RigidBody2D.AddTorque(0.1f);
                        break;
                    case MagneticType.Magnet:
                        // The pull ignores object position: every tracked object is pushed along
                        // the magnet's negative x axis.
                        obj.Forward = -transform.right.normalized;
                        break;
                }

                float distanceStrength = MagStrength * mass;
                obj.RigidBody2D.AddForce(obj.Forward * distanceStrength);
                Debug.DrawLine(obj.GameObject.transform.position, obj.Forward * distanceStrength, Color.red);
            }
        }
    }

    private MagnetCheckObj SearchGoods(GameObject go)
    {
        if (null == _goods)
        {
            return null;
        }

        // Lookup by GameObject keeps one record per object, so a repeated trigger enter for the
        // same object adds no duplicate.
        return _goods.FirstOrDefault(x => x.GameObject.Equals(go));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        MagnetCheckObj magnetCheckObj = SearchGoods(collision.gameObject);
        if (null != magnetCheckObj)
        {
            return;
        }

        Vector3 forward = (_magOriginPosition - collision.transform.position).normalized;
        MagnetCheckObj checkObj =
            new MagnetCheckObj(collision.gameObject, forward, true, collision.gameObject.GetComponent<Rigidbody2D>());
        _goods.Add(checkObj);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        var checkObj = SearchGoods(collision.gameObject);
        if (null == checkObj)
        {
            return;
        }


        _goods.Remove(checkObj);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Freezing happens only in Magnet mode, and only for objects already recorded through the
        // trigger.
        if (MagneticMode == MagneticType.Magnet)
        {
            var checkObj = SearchGoods(collision.gameObject);
            if (null != checkObj)
            {
                FreezeObj(checkObj);
            }
        }
    }

    private void FreezeObj(MagnetCheckObj mObj)
    {
        mObj.MoveSwitch = false;
        var obj = mObj.GameObject;
        // Making the body static with no gravity pins the object where it touched the magnet.
        // MoveSwitch false also stops UpdateMagnet from pushing it while it stays in the list.
        obj.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        obj.GetComponent<Rigidbody2D>().gravityScale = 0f;
        obj.transform.Translate(Vector3.zero);
    }
}
