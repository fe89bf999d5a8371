// Stand-in for UnityEngine's 2D contact callbacks: the host reports that two objects touch (or part) and both
// sides get OnCollisionEnter2D/Exit2D, or OnTriggerEnter2D/Exit2D when either collider is a trigger; while they
// touch, both get OnCollisionStay2D/OnTriggerStay2D after every physics step. As in Unity, a collider's messages
// also go to the object of the Rigidbody2D it belongs to when that is another object (a parent).
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        private static readonly List<KeyValuePair<GameObject, GameObject>> s_Touching =
            new List<KeyValuePair<GameObject, GameObject>>();

        /// <summary>A contact begins between a and b: both sides get their enter callback.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            if (SendContact(a, b, "OnCollisionEnter2D", "OnTriggerEnter2D") && TouchingIndex(a, b) < 0)
            {
                s_Touching.Add(new KeyValuePair<GameObject, GameObject>(a, b));
            }
        }

        /// <summary>A contact between a and b ends: both sides get their exit callback.</summary>
        public static void ContactExit(GameObject a, GameObject b)
        {
            int i = TouchingIndex(a, b);
            if (i >= 0)
            {
                s_Touching.RemoveAt(i);
            }
            SendContact(a, b, "OnCollisionExit2D", "OnTriggerExit2D");
        }

        // After a physics step: the stay callbacks of the pairs still touching (a pair ends when a side goes).
        private static void RunContactStays()
        {
            s_Touching.RemoveAll(p => p.Key == null || p.Value == null || !p.Key.activeInHierarchy
                || !p.Value.activeInHierarchy);
            foreach (KeyValuePair<GameObject, GameObject> pair in s_Touching.ToArray())
            {
                SendContact(pair.Key, pair.Value, "OnCollisionStay2D", "OnTriggerStay2D");
            }
        }

        private static int TouchingIndex(GameObject a, GameObject b)
        {
            return s_Touching.FindIndex(p => (p.Key == a && p.Value == b) || (p.Key == b && p.Value == a));
        }

        private static bool SendContact(GameObject a, GameObject b, string collisionMessage, string triggerMessage)
        {
            // Destroyed or inactive objects take no part in physics.
            if (a == null || b == null || !a.activeInHierarchy || !b.activeInHierarchy)
            {
                return false;
            }
            Collider2D colA = a.GetComponent<Collider2D>();
            Collider2D colB = b.GetComponent<Collider2D>();
            if (colA != null && colB != null && (colA.isTrigger || colB.isTrigger))
            {
                Send(a, colA, triggerMessage, colB);
                Send(b, colB, triggerMessage, colA);
                return true;
            }
            Collision2D forA = MakeCollision(a, colA, b, colB);
            Collision2D forB = MakeCollision(b, colB, a, colA);
            Send(a, colA, collisionMessage, forA);
            Send(b, colB, collisionMessage, forB);
            return true;
        }

        // To the collider's object, then to its body's object when that is another one.
        private static void Send(GameObject self, Collider2D selfCol, string message, object value)
        {
            self.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D body = selfCol != null ? selfCol.attachedRigidbody : null;
            if (body != null && body.gameObject != self && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>The collision as seen from self: the other's parts, and one contact between the two.</summary>
        private static Collision2D MakeCollision(GameObject self, Collider2D selfCol, GameObject other,
            Collider2D otherCol)
        {
            Rigidbody2D selfBody = BodyOf(self, selfCol);
            Rigidbody2D otherBody = BodyOf(other, otherCol);
            Vector2 selfVelocity = selfBody != null ? selfBody.velocity : Vector2.zero;
            Vector2 otherVelocity = otherBody != null ? otherBody.velocity : Vector2.zero;

            Vector2 point;
            Vector2 normal;
            ContactBetween(self, selfCol, other, otherCol, out point, out normal);
            return new Collision2D(other, otherVelocity - selfVelocity,
                new[] { new ContactPoint2D(point, normal) });
        }

        private static Rigidbody2D BodyOf(GameObject go, Collider2D col)
        {
            return col != null ? col.attachedRigidbody : go.GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Between two polygonal shapes the normal is the axis of least overlap of their world boxes, so a body
        /// resting on a box gets an exact up or down normal; with a circle, or without shapes, it is the direction
        /// between the centres. The point is the middle of the boxes' overlap (or between the centres).
        /// </summary>
        private static void ContactBetween(GameObject self, Collider2D selfCol, GameObject other, Collider2D otherCol,
            out Vector2 point, out Vector2 normal)
        {
            Vector2 selfMin, selfMax, otherMin, otherMax;
            if (selfCol != null)
            {
                selfCol.GetWorldBox(out selfMin, out selfMax);
            }
            else
            {
                selfMin = selfMax = self.transform.position;
            }
            if (otherCol != null)
            {
                otherCol.GetWorldBox(out otherMin, out otherMax);
            }
            else
            {
                otherMin = otherMax = other.transform.position;
            }
            Vector2 selfCenter = (selfMin + selfMax) * 0.5f;
            Vector2 otherCenter = (otherMin + otherMax) * 0.5f;

            // The overlap of the two boxes along each axis (negative when apart).
            float overlapX = Mathf.Min(selfMax.x, otherMax.x) - Mathf.Max(selfMin.x, otherMin.x);
            float overlapY = Mathf.Min(selfMax.y, otherMax.y) - Mathf.Max(selfMin.y, otherMin.y);
            point = new Vector2(
                (Mathf.Min(selfMax.x, otherMax.x) + Mathf.Max(selfMin.x, otherMin.x)) * 0.5f,
                (Mathf.Min(selfMax.y, otherMax.y) + Mathf.Max(selfMin.y, otherMin.y)) * 0.5f);

            Vector2 between = selfCenter - otherCenter;
            bool boxes = selfCol != null && otherCol != null
                && !(selfCol is CircleCollider2D) && !(otherCol is CircleCollider2D);
            if (boxes)
            {
                if (overlapX < overlapY)
                {
                    normal = new Vector2(between.x >= 0f ? 1f : -1f, 0f);
                }
                else
                {
                    normal = new Vector2(0f, between.y >= 0f ? 1f : -1f);
                }
                return;
            }
            normal = between.sqrMagnitude > 1e-12f ? between.normalized : Vector2.up;
        }
    }
}
