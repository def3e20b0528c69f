// Stand-in for the Unity engine (UnityEngine): math, input, camera, raycasts and the plain
// components that the game's scripts call. Nothing is rendered or animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public static Color green => new Color { g = 1 };
    }

    public enum KeyCode
    {
        Mouse0
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// An axis-aligned box around the object's position.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box of an active object that the ray meets within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            // Boxes here ignore rotation and scale, and a ray that starts inside a box hits it at
            // distance 0. Unity reports no collider that contains the ray's origin.
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (GameObject gameObject in Scene.objects)
            {
                BoxCollider box = gameObject.GetComponent<BoxCollider>();
                if (box == null || !gameObject.activeInHierarchy)
                {
                    continue;
                }
                Vector3 centre = gameObject.transform.position;
                float enter = 0;
                float exit = float.MaxValue;
                if (Slab(ray.origin.x, ray.direction.x, centre.x, box.size.x, ref enter, ref exit)
                    && Slab(ray.origin.y, ray.direction.y, centre.y, box.size.y, ref enter, ref exit)
                    && Slab(ray.origin.z, ray.direction.z, centre.z, box.size.z, ref enter, ref exit)
                    && enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.collider = box;
                    hitInfo.point = ray.origin + ray.direction * enter;
                }
            }
            return hitInfo.collider != null;
        }

        // Narrows [enter, exit] to where the ray is within the box along one axis.
        static bool Slab(float origin, float direction, float centre, float size, ref float enter, ref float exit)
        {
            float min = centre - size / 2;
            float max = centre + size / 2;
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }
    }

    /// <summary>
    /// One fixed orthographic projection along +z from the camera's position, 100 pixels a unit.
    /// </summary>
    public class Camera : Behaviour
    {
        const float pixelsPerUnit = 100;

        /// <summary>
        /// Any active Camera counts here. Unity's Camera.main gives only an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => FindAnyObjectByType<Camera>();

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + new Vector3(position.x / pixelsPerUnit, position.y / pixelsPerUnit, 0), new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Screen (0,0) is the camera's own position here, not the screen's bottom-left corner
            // as in Unity.
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x * pixelsPerUnit, offset.y * pixelsPerUnit, offset.z);
        }
    }

    public static class Input
    {
        /// <summary>
        /// Set by the host, as the player moves the mouse.
        /// </summary>
        public static Vector3 mousePosition;
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>
        /// Presses the key in the current frame, for the host.
        /// </summary>
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        internal static void Reset()
        {
            pressed.Clear();
        }
    }

    /// <summary>
    /// Remembers the parameters set on it; there are no clips, so nothing moves.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            // A trigger stays set here until SetBool clears it. In Unity, a transition consumes
            // it.
            parameters[name] = true;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out bool value) && value;
        }

        internal override Component Clone()
        {
            Animator clone = (Animator)base.Clone();
            clone.parameters = new Dictionary<string, bool>(parameters);
            return clone;
        }
    }

    public class Light : Behaviour
    {
        public float intensity;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
            // There is no renderer to draw on.
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            // This only raises quitting and nothing exits, unlike a Unity player, which also
            // closes.
            quitting?.Invoke();
        }
    }
}
