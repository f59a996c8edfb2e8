// Plain stand-in for the Unity engine's meshes and physics (UnityEngine). No dynamics: trigger contacts
// (OnTriggerEnter when a Rigidbody's collider bounds begin to overlap a trigger's bounds) and rays straight
// down onto mesh colliders, which is what the game's code and the host's car stand-in rely on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum MeshTopology { Triangles, Quads, Lines, LineStrip, Points }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];

        /// <summary>
        /// Topology and submesh are ignored, so line or point indices are stored as if they were
        /// triangles. Unity keeps the topology of each submesh.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) => triangles = indices;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public struct Bounds
    {
        public Vector3 min, max;
        /// <summary>
        /// This takes the min and max corners, whereas Unity's Bounds constructor takes a centre
        /// and a size.
        /// </summary>
        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
        public Vector3 center => (min + max) / 2f;
        public Vector3 size => max - min;

        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

        internal static Bounds Of(IEnumerable<Vector3> points)
        {
            var b = new Bounds(Vector3.one * float.MaxValue, Vector3.one * float.MinValue);
            foreach (Vector3 p in points) { b.min = Vector3.Min(b.min, p); b.max = Vector3.Max(b.max, p); }
            return b;
        }

        public override string ToString() => $"{min}..{max}";
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, transform.position);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                var corners = new List<Vector3>();
                for (int i = 0; i < 8; i++)
                    corners.Add(transform.TransformPoint(center + Vector3.Scale(size / 2f,
                        new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return Bounds.Of(corners);
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        Vector3[] _world;
        Bounds _bounds;
        (Vector3, Quaternion, Vector3, Vector3[]) _key;

        /// <summary>The mesh's vertices in world space, kept until the object or the mesh changes.</summary>
        internal Vector3[] WorldVertices()
        {
            var key = (transform.position, transform.rotation, transform.lossyScale, sharedMesh?.vertices);
            if (_world == null || !key.Equals(_key))
            {
                _key = key;
                _world = (sharedMesh?.vertices ?? new Vector3[0]).Select(transform.TransformPoint).ToArray();
                _bounds = _world.Length > 0 ? Bounds.Of(_world) : new Bounds(transform.position, transform.position);
            }
            return _world;
        }

        public override Bounds bounds { get { WorldVertices(); return _bounds; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders() =>
            Engine.Objects.Where(go => !go.destroyed && go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled);

        internal static void Step()
        {
            List<Collider> all = Colliders().ToList();
            List<Collider> triggers = all.Where(c => c.isTrigger).ToList();
            var now = new HashSet<(Collider, Collider)>();
            // Only a non-trigger collider whose own object has a Rigidbody counts as the body.
            // Unity also reports the contact when the Rigidbody is on the trigger's object
            // instead.
            foreach (Collider body in all.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() != null))
            {
                Bounds b = body.bounds;
                foreach (Collider trigger in triggers)
                    if (trigger.bounds.Intersects(b)) now.Add((trigger, body));
            }
            // Only entering is reported. Unity also sends OnTriggerStay while the overlap lasts
            // and OnTriggerExit when it ends, and nothing here does either.
            foreach ((Collider trigger, Collider body) in now)
                if (!_contacts.Contains((trigger, body)) && !trigger.destroyed)
                {
                    Engine.TriggerEnter(trigger, body);
                    Engine.TriggerEnter(body, trigger);
                }
            _contacts.Clear();
            _contacts.UnionWith(now);
        }

        /// <summary>Only rays straight down are cast: the highest mesh collider triangle under the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            // The direction argument is never read, so every ray goes straight down. Box colliders
            // and triggers are never hit, though Unity's ray hits both by default.
            hit = default;
            bool found = false;
            foreach (MeshCollider mc in Colliders().OfType<MeshCollider>().Where(c => !c.isTrigger && c.sharedMesh != null))
            {
                Vector3[] w = mc.WorldVertices();
                Bounds b = mc.bounds;
                if (origin.x < b.min.x || origin.x > b.max.x || origin.z < b.min.z || origin.z > b.max.z || b.min.y > origin.y) continue;
                int[] t = mc.sharedMesh.triangles;
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 p0 = w[t[i]], p1 = w[t[i + 1]], p2 = w[t[i + 2]];
                    float d = (p1.z - p2.z) * (p0.x - p2.x) + (p2.x - p1.x) * (p0.z - p2.z);
                    if (Math.Abs(d) < 1e-9f) continue;
                    float l0 = ((p1.z - p2.z) * (origin.x - p2.x) + (p2.x - p1.x) * (origin.z - p2.z)) / d;
                    float l1 = ((p2.z - p0.z) * (origin.x - p2.x) + (p0.x - p2.x) * (origin.z - p2.z)) / d;
                    float l2 = 1 - l0 - l1;
                    if (l0 < -1e-4f || l1 < -1e-4f || l2 < -1e-4f) continue;
                    float y = l0 * p0.y + l1 * p1.y + l2 * p2.y;
                    float distance = origin.y - y;
                    if (distance < 0 || distance > maxDistance || (found && distance >= hit.distance)) continue;
                    hit = new RaycastHit { point = new Vector3(origin.x, y, origin.z), distance = distance, collider = mc };
                    found = true;
                }
            }
            return found;
        }
    }
}
