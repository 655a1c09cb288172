// Stand-in for Unity's physics and rendering: a Rigidbody's velocity, colliders, raycasts against the scene's
// solid BoxColliders as axis-aligned boxes, and renderers that keep their material and line points. Nothing is drawn.
using System;

namespace UnityEngine;

public enum RigidbodyConstraints { None, FreezeRotation }

public enum ForceMode { Impulse }

public class Rigidbody : Component
{
    /// <summary>
    /// Only stored: nothing moves the transform or adds gravity, unlike Unity, which integrates the
    /// velocity each physics step.
    /// </summary>
    public Vector3 linearVelocity;
    public RigidbodyConstraints constraints;

    /// <summary>
    /// Treats every force as an impulse on a mass of 1, Unity's default mass.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode) => linearVelocity = linearVelocity + force;
}

public class Collider : Component
{
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1, 1, 1);
}

public class Collision
{
    public GameObject gameObject;
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction);
}

public struct RaycastHit
{
    public Vector3 point;
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(new Ray(origin, direction), out _, maxDistance, ~0);

    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
    {
        hitInfo = new RaycastHit();
        float nearest = float.MaxValue;
        foreach (BoxCollider box in Engine.Active<BoxCollider>())
        {
            if (box.isTrigger || (layerMask & (1 << box.gameObject.layer)) == 0)
            {
                continue;
            }
            Vector3 min = box.transform.position - box.size * 0.5f;
            Vector3 max = min + box.size;
            float enter = 0f, exit = maxDistance;
            for (int axis = 0; axis < 3; axis++)
            {
                float near = (min[axis] - ray.origin[axis]) / ray.direction[axis], far = (max[axis] - ray.origin[axis]) / ray.direction[axis];
                enter = Math.Max(enter, Math.Min(near, far));
                exit = Math.Min(exit, Math.Max(near, far));
            }
            // enter stays 0 for a box that the ray starts in: that one is passed over.
            if (enter > 0 && enter <= exit && enter < nearest)
            {
                nearest = enter;
                hitInfo.point = ray.origin + ray.direction * enter;
            }
        }
        return nearest != float.MaxValue;
    }
}

public class Shader
{
    /// <summary>
    /// Gives a shader for any name; Unity returns null when none is found.
    /// </summary>
    public static Shader Find(string name) => new Shader();
}

public class Material
{
    public Color color = Color.white;

    public Material(Shader shader) { }

    public Material(Material source) => color = source.color;
}

public class Renderer : Component
{
    public Material material;
}

public class LineRenderer : Renderer
{
    public float startWidth, endWidth;
    public bool loop, useWorldSpace;
    Vector3[] positions = new Vector3[0];

    public int positionCount
    {
        get { return positions.Length; }
        set { Array.Resize(ref positions, value); }
    }

    public void SetPositions(Vector3[] points) => Array.Copy(points, positions, Math.Min(points.Length, positions.Length));

    public Vector3 GetPosition(int index) => positions[index];
}
