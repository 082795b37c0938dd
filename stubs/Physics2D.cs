// Stand-in for the Unity engine's 2D physics, written from the calls of src/ and example/: gravity,
// bodies pushed out of the ground, trigger enter messages and a raycast, all with unturned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 linearVelocity;
        public float linearVelocityX { get => linearVelocity.x; set => linearVelocity.x = value; }
        public float linearVelocityY { get => linearVelocity.y; set => linearVelocity.y = value; }
        public Vector2 position { get => transform.position; set => transform.position = value; }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds { extents = new Vector3(size.x / 2, size.y / 2, 0) };
    }

    public struct Bounds
    {
        public Vector3 extents;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

        // How deep two boxes overlap along x and y: both are above 0 only while they overlap.
        static Vector2 Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 p = a.transform.position, q = b.transform.position;
            return new Vector2((a.size.x + b.size.x) / 2 - Math.Abs(p.x - q.x), (a.size.y + b.size.y) / 2 - Math.Abs(p.y - q.y));
        }

        internal static void Simulate()
        {
            var boxes = Engine.All<BoxCollider2D>();
            foreach (var body in Engine.All<Rigidbody2D>())
            {
                body.linearVelocityY += -9.81f * body.gravityScale * Time.fixedDeltaTime;
                var p = body.position;
                body.position = new Vector2(p.x + body.linearVelocityX * Time.fixedDeltaTime, p.y + body.linearVelocityY * Time.fixedDeltaTime);
                var box = body.GetComponent<BoxCollider2D>();
                if (box == null || box.isTrigger) continue;
                // Bodies collide only with colliders that have no Rigidbody2D here, never with
                // each other, unlike Unity, where two bodies also collide.
                foreach (var ground in boxes.Where(g => !g.isTrigger && g.GetComponent<Rigidbody2D>() == null))
                {
                    var depth = Overlap(box, ground);
                    if (depth.x <= 0 || depth.y <= 0) continue;
                    Vector2 at = body.position, from = ground.transform.position;
                    // The body is pushed out along the shallower axis and only that axis's speed
                    // is zeroed, with no friction or bounce, unlike Unity's contact solver, whose
                    // default friction slows a sliding body.
                    if (depth.y < depth.x)
                    {
                        body.position = new Vector2(at.x, at.y + Math.Sign(at.y - from.y) * depth.y);
                        body.linearVelocityY = 0;
                    }
                    else
                    {
                        body.position = new Vector2(at.x + Math.Sign(at.x - from.x) * depth.x, at.y);
                        body.linearVelocityX = 0;
                    }
                }
            }
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    var depth = Overlap(a, b);
                    // A trigger message is sent here even when neither box has a Rigidbody2D,
                    // unlike Unity, which needs one, and OnTriggerStay2D and OnTriggerExit2D are
                    // never sent.
                    if ((a.isTrigger || b.isTrigger) && depth.x > 0 && depth.y > 0 && now.Add((a, b)) && !touching.Contains((a, b)))
                        foreach (var (box, other) in new[] { (a, b), (b, a) })
                            foreach (var behaviour in box.gameObject.components.OfType<MonoBehaviour>().ToList())
                                behaviour.Send("OnTriggerEnter2D", other);
                }
            touching = now;
        }

        // The nearest box on a layer in layerMask that the ray meets within distance.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            foreach (var box in Engine.All<BoxCollider2D>().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                Vector2 center = box.transform.position;
                float enter = 0, exit = distance;
                foreach (var (from, along, middle, half) in new[] { (origin.x, direction.x, center.x, box.size.x / 2), (origin.y, direction.y, center.y, box.size.y / 2) })
                {
                    // Along an axis the division by zero gives infinities that keep the ray in or out.
                    float t1 = (middle - half - from) / along, t2 = (middle + half - from) / along;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit)
                {
                    distance = enter;
                    hit.collider = box;
                }
            }
            return hit;
        }
    }
}
