// Stand-in for the Unity engine (UnityEngine): the scene, its objects and the frame loop, written
// from what the game's scripts call. No rendering, no animation clips, no physics beyond box
// raycasts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The one loaded scene: every object that lives, the game time and the frame loop.
    /// </summary>
    public static class Scene
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<GameObject> pendingDestroys = new List<GameObject>();
        internal static double time;

        /// <summary>
        /// Empties the scene and resets the game time and the input.
        /// </summary>
        public static void Clear()
        {
            objects.Clear();
            pendingDestroys.Clear();
            time = 0;
            Input.Reset();
        }

        internal static void Destroy(GameObject gameObject)
        {
            pendingDestroys.Add(gameObject);
        }

        /// <summary>
        /// Runs one frame: Start then Update on each behaviour of an active object, the coroutines
        /// whose wait is over, the pending destroys; then the frame's key presses are cleared.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            time += deltaTime;

            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update");
                }
            }
            // A behaviour on an inactive object only has its coroutines skipped here, and they
            // resume once it is active again. Unity stops them when the object is deactivated.
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                behaviour.ResumeCoroutines();
            }

            foreach (GameObject gameObject in pendingDestroys.ToArray())
            {
                gameObject.DestroyNow();
            }
            pendingDestroys.Clear();
            Input.Reset();
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in objects.ToArray())
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.components)
                    {
                        if (component is MonoBehaviour behaviour)
                        {
                            behaviours.Add(behaviour);
                        }
                    }
                }
            }
            return behaviours;
        }

        static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null)
            {
                return;
            }
            try
            {
                // A Start that returns IEnumerator is invoked here, but its enumerator is dropped,
                // so its body never runs. Unity runs such a Start as a coroutine.
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            // As in Unity, a script's exception is printed and the frame goes on.
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
        }
    }

    public class Object
    {
        internal virtual bool alive => true;

        public static bool operator ==(Object a, Object b)
        {
            // As in Unity, a destroyed object compares equal to null.
            bool aNull = a is null || !a.alive;
            bool bNull = b is null || !b.alive;
            return ReferenceEquals(a, b) || (aNull && bNull);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T FindAnyObjectByType<T>() where T : Object
        {
            foreach (GameObject gameObject in Scene.objects)
            {
                if (gameObject.activeInHierarchy)
                {
                    T component = gameObject.GetComponent<T>();
                    if (component != null)
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the object, its components and its children to the root of the scene.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Takes the object and its children out of the scene at the end of the current frame.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            Scene.Destroy(gameObject);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        bool destroyed;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal override bool alive => !destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // AddComponent here calls no Awake or OnEnable, and SetActive calls no OnEnable or
            // OnDisable. Unity calls these, but this scene only ever calls Start and Update.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject gameObject in Scene.objects)
            {
                if (gameObject.name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name);
            copy.activeSelf = activeSelf;
            copy.transform.parent = parent;
            // The copy at the root keeps the original's world position, as in Unity.
            copy.transform.localPosition = parent == null ? transform.position : transform.localPosition;
            copy.transform.forward = transform.forward;
            foreach (Component component in components)
            {
                if (!(component is Transform))
                {
                    Component clone = component.Clone();
                    clone.gameObject = copy;
                    copy.components.Add(clone);
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }

        internal void DestroyNow()
        {
            destroyed = true;
            Scene.objects.Remove(this);
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        internal override bool alive => gameObject.alive;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// A copy with the same field values, for Instantiate.
        /// </summary>
        internal virtual Component Clone()
        {
            // Fields are copied shallowly, so a field that points into the original's hierarchy
            // still points at the original. Unity's Instantiate remaps such references to the
            // copy.
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// Position only moves with the parent; there is no rotation but the forward direction.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Vector3 forward = new Vector3(0, 0, 1);

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            forward = (worldPosition - position).normalized;
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        internal void ResumeCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // A coroutine started or yielding during this frame's Start or Update is stepped
                // again here in the same frame. In Unity, yield return null resumes only in the
                // next frame.
                if (coroutines.Contains(coroutine) && Scene.time >= coroutine.resumeTime - 0.0001)
                {
                    Step(coroutine);
                }
            }
        }

        void Step(Coroutine coroutine)
        {
            bool running;
            try
            {
                running = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Scene.LogException(e);
                running = false;
            }
            if (!running)
            {
                coroutines.Remove(coroutine);
                return;
            }
            // Any yield but WaitForSeconds waits for no time.
            coroutine.resumeTime = Scene.time + (coroutine.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal override Component Clone()
        {
            MonoBehaviour clone = (MonoBehaviour)base.Clone();
            clone.started = false;
            clone.coroutines = new List<Coroutine>();
            return clone;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal double resumeTime;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
