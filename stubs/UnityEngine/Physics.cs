// A stand-in for the Unity engine: 2D box colliders, raycasts, and boxes resting on tiles.
using System;
using System.Collections.Generic;
using UnityEngine.LowLevel;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    // A box of this size around its object's position.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;

        public ContactPoint2D GetContact(int index) => contacts[index];
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest box that the ray meets within the distance; a hit with no collider if none.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var box in PlayerLoop.Live<BoxCollider2D>())
            {
                var centre = box.transform.position;
                float enter = 0;
                float exit = distance;
                Clip(origin.x, direction.x, centre.x, box.size.x, ref enter, ref exit);
                Clip(origin.y, direction.y, centre.y, box.size.y, ref enter, ref exit);
                if (enter <= exit && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = box;
                }
            }

            return hit;
        }

        // Narrows [enter, exit] along the ray to where it lies within the box on one axis.
        private static void Clip(float origin, float direction, float centre, float size, ref float enter, ref float exit)
        {
            float low = centre - size / 2;
            float high = centre + size / 2;
            if (direction == 0)
            {
                if (origin < low || origin > high)
                    exit = -1;
                return;
            }

            float a = (low - origin) / direction;
            float b = (high - origin) / direction;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
        }

        /// <summary>
        /// A physics step: a box whose underside rests on the top of tiles touches them there, and
        /// the tilemap's object gets OnCollisionStay2D with a contact a tile, its normal down.
        /// </summary>
        internal static void Step()
        {
            foreach (var tilemap in PlayerLoop.Live<Tilemap>())
            {
                foreach (var box in PlayerLoop.Live<BoxCollider2D>())
                {
                    var position = box.transform.position;
                    var origin = tilemap.transform.position;
                    float bottom = position.y - box.size.y / 2;
                    var contacts = new List<ContactPoint2D>();
                    foreach (var cell in tilemap.tiles.Keys)
                    {
                        float left = Math.Max(position.x - box.size.x / 2, origin.x + cell.x);
                        float right = Math.Min(position.x + box.size.x / 2, origin.x + cell.x + 1);
                        if (Math.Abs(origin.y + cell.y + 1 - bottom) < 0.01f && right - left > 0.01f)
                            contacts.Add(new ContactPoint2D { point = new Vector2((left + right) / 2, bottom), normal = Vector2.down });
                    }

                    if (contacts.Count > 0)
                        PlayerLoop.Send(tilemap.gameObject, "OnCollisionStay2D", new Collision2D { gameObject = box.gameObject, contacts = contacts.ToArray() });
                }
            }
        }
    }
}
