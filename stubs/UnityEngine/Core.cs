// Stand-in for the Unity engine: objects, game objects, components, transforms and the messages
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) that the engine sends to them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;

        public string name { get; set; } = string.Empty;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool AIsNull = a is null || a.Destroyed;
            bool BIsNull = b is null || b.Destroyed;
            if (AIsNull || BIsNull) return AIsNull && BIsNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && Destroyed;

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Only a GameObject is copied here, and any other argument reaches Clone as null, while
        /// Unity also instantiates a component (returning the copy's component) or a
        /// ScriptableObject.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone(original as GameObject);

        public static void Destroy(Object obj)
        {
            if (obj != null) Engine.PendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // The root of the target's hierarchy is marked here, while Unity's DontDestroyOnLoad
            // works only on root objects.
            GameObject Go = target as GameObject ?? ((Component)target).gameObject;
            Go.transform.root.gameObject.KeptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;
        internal bool KeptOnLoad;
        internal bool IsAsset;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object here gets a RectTransform, where Unity gives objects made in script a
            // plain Transform; transform and CopyTree both rely on it sitting at index 0.
            Components.Add(new RectTransform { gameObject = this });
            Engine.All.Add(this);
        }

        public Transform transform => (Transform)Components[0];

        public bool activeSelf => ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!ActiveSelf || Destroyed) return false;
                Transform Parent = transform.parent;
                return Parent == null ? !IsAsset : Parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (ActiveSelf == value) return;
            bool Was = activeInHierarchy;
            ActiveSelf = value;
            if (Was != activeInHierarchy) Engine.ActivationChanged(this, !Was);
        }

        /// <summary>
        /// A tag that was never defined gives null here, as a tag no active object carries does,
        /// while Unity throws for an undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag) =>
            Engine.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent Required in type.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type RequiredType in Required.Types)
                {
                    if (!RequiredType.IsAbstract && GetComponent(RequiredType) == null) AddComponent(RequiredType);
                }
            }

            Component NewComponent = (Component)Activator.CreateInstance(type, true);
            NewComponent.gameObject = this;
            Components.Add(NewComponent);
            if (activeInHierarchy) Engine.Wake(NewComponent);
            return NewComponent;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => Components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => Components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        // Like Unity, objects switched off (and what lies under them) are passed over.
        public T[] GetComponentsInChildren<T>()
        {
            var Found = new List<T>();
            Collect(this, Found);
            return Found.ToArray();
        }

        private static void Collect<T>(GameObject Go, List<T> Found)
        {
            if (!Go.ActiveSelf) return;
            Found.AddRange(Go.Components.OfType<T>());
            foreach (Transform Child in Go.transform.Children.ToArray()) Collect(Child.gameObject, Found);
        }
    }

    public class Component : Object
    {
        internal bool Awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public new string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool _Enabled = true;

        public bool enabled
        {
            get => _Enabled;
            set
            {
                if (_Enabled == value) return;
                _Enabled = value;
                if (Awoken && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => _Enabled && !Destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool Started;
        internal List<IEnumerator> Coroutines = new List<IEnumerator>();

        // Runs to the first yield at once; the rest goes on one step a frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Whatever the routine yields is ignored, so a wait or a nested coroutine lasts one
            // frame here, while Unity honours yield instructions such as WaitForSeconds.
            if (routine.MoveNext()) Coroutines.Add(routine);
            return new Coroutine();
        }
    }

    public sealed class Coroutine { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>
        /// The new instance gets no Awake or OnEnable here, unlike Unity's CreateInstance, which
        /// sends both.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    // Positions are kept in canvas space (screen pixels, origin at the bottom left), so a child's
    // position does not follow its parent's.
    public class Transform : Component
    {
        internal Transform ParentTransform;
        internal readonly List<Transform> Children = new List<Transform>();

        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent { get => ParentTransform; set => SetParent(value); }

        public Transform root => ParentTransform == null ? this : ParentTransform.root;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            bool Was = gameObject.activeInHierarchy;
            ParentTransform?.Children.Remove(this);
            ParentTransform = parent;
            parent?.Children.Add(this);
            if (Was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !Was);
        }

        /// <summary>
        /// Rotation and scale are ignored here, while Unity's TransformPoint applies the whole
        /// transform.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point) => position + point;

        /// <summary>
        /// Angles are simply added to the Euler angles here, while Unity's Rotate turns about the
        /// object's local axes by default.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get => position;
            set => position = new Vector3(value.x, value.y, position.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera, pivot and rotation are ignored and the result is always true, while Unity
        /// returns false when the point cannot reach the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class SpaceAttribute : PropertyAttribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type[] Types;
        public RequireComponent(params Type[] types) { Types = types; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    // The engine's own bookkeeping: every object, the messages, the frame and the scene change.
    internal static class Engine
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static string PendingScene;

        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> SceneObjects() => All.Where(g => !g.transform.root.gameObject.IsAsset).ToArray();

        internal static void Send(Component Target, string Message)
        {
            Type Key = Target.GetType();
            if (!Messages.TryGetValue((Key, Message), out MethodInfo Method))
            {
                for (Type T = Key; T != null && Method == null; T = T.BaseType)
                {
                    Method = T.GetMethod(Message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                Messages[(Key, Message)] = Method;
            }

            if (Method == null) return;
            try
            {
                Method.Invoke(Target, null);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                EngineHost.Exceptions.Add(e.InnerException);
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Wake(Component Target)
        {
            if (Target.Awoken) return;
            Send(Target, "Awake");
            Target.Awoken = true;
            if (Target is Behaviour B && B.enabled && !Target.Destroyed) Send(Target, "OnEnable");
        }

        internal static void ActivationChanged(GameObject Go, bool Active)
        {
            foreach (Component Target in Go.Components.ToArray())
            {
                if (Active) Wake(Target);
                else if (Target.Awoken && Target is Behaviour B && B.enabled) Send(Target, "OnDisable");
            }

            foreach (Transform Child in Go.transform.Children.ToArray())
            {
                if (Child.gameObject.ActiveSelf) ActivationChanged(Child.gameObject, Active);
            }
        }

        /// <summary>
        /// Only Start, Update and coroutine steps run in a frame here, while Unity also sends
        /// FixedUpdate and LateUpdate.
        /// </summary>
        internal static void RunFrame()
        {
            // Scripts created by another's Start are started in the same frame too.
            MonoBehaviour[] Scripts;
            MonoBehaviour[] Starting;
            do
            {
                Scripts = SceneObjects().SelectMany(g => g.Components).OfType<MonoBehaviour>().ToArray();
                Starting = Scripts.Where(s => s.isActiveAndEnabled && !s.Started).ToArray();
                foreach (MonoBehaviour Script in Starting)
                {
                    Script.Started = true;
                    Send(Script, "Start");
                }
            }
            while (Starting.Length > 0);

            foreach (Behaviour Script in SceneObjects().SelectMany(g => g.Components).OfType<Behaviour>().ToArray())
            {
                if (Script.isActiveAndEnabled && (!(Script is MonoBehaviour M) || M.Started)) Send(Script, "Update");
            }

            foreach (MonoBehaviour Script in Scripts)
            {
                if (!Script.isActiveAndEnabled) continue;
                foreach (IEnumerator Routine in Script.Coroutines.ToArray())
                {
                    if (!Routine.MoveNext()) Script.Coroutines.Remove(Routine);
                }
            }

            EndFrame();
        }

        private static void EndFrame()
        {
            while (PendingDestroy.Count > 0)
            {
                Object Target = PendingDestroy[0];
                PendingDestroy.RemoveAt(0);
                if (Target is GameObject Go) DestroyGameObject(Go);
                else if (Target is Component C) DestroyComponent(C);
            }

            if (PendingScene == null) return;
            string Scene = PendingScene;
            PendingScene = null;
            foreach (GameObject Go in SceneObjects())
            {
                if (Go.transform.parent == null && !Go.KeptOnLoad) DestroyGameObject(Go);
            }
            EngineHost.SceneName = Scene;
            EngineHost.SceneBuilder(Scene);
        }

        private static void DestroyGameObject(GameObject Go)
        {
            if (Go.Destroyed) return;
            foreach (Transform Child in Go.transform.Children.ToArray()) DestroyGameObject(Child.gameObject);
            foreach (Component C in Go.Components.ToArray()) DestroyComponent(C);
            Go.transform.ParentTransform?.Children.Remove(Go.transform);
            Go.Destroyed = true;
            All.Remove(Go);
        }

        private static void DestroyComponent(Component C)
        {
            if (C.Destroyed) return;
            if (C.Awoken)
            {
                if (C is Behaviour B && B.enabled && C.gameObject.activeInHierarchy) Send(C, "OnDisable");
                Send(C, "OnDestroy");
            }
            C.Destroyed = true;
            if (!(C is Transform)) C.gameObject.Components.Remove(C);
        }

        // Copies the object with its children and components; references inside the copy are
        // pointed at the copy's own parts, as Unity does.
        internal static GameObject Clone(GameObject Original)
        {
            var Map = new Dictionary<Object, Object>();
            GameObject Copy = CopyTree(Original, null, Map);
            foreach (Component C in Map.Values.OfType<Component>())
            {
                foreach (FieldInfo Field in OwnFields(C.GetType()))
                {
                    if (Field.GetValue(C) is Object Value && Map.TryGetValue(Value, out Object Mapped)) Field.SetValue(C, Mapped);
                }
            }

            if (Copy.activeInHierarchy) ActivationChanged(Copy, true);
            return Copy;
        }

        // A component's fields below Component itself: what a copy takes over.
        private static IEnumerable<FieldInfo> OwnFields(Type Type)
        {
            for (Type T = Type; T != typeof(Component); T = T.BaseType)
            {
                foreach (FieldInfo Field in T.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return Field;
            }
        }

        private static GameObject CopyTree(GameObject Original, Transform Parent, Dictionary<Object, Object> Map)
        {
            // The copy keeps the original's name here, while Unity appends (Clone) to it.
            var Copy = new GameObject(Original.name) { tag = Original.tag, ActiveSelf = false };
            Map[Original] = Copy;
            Map[Original.transform] = Copy.transform;
            // Only the position is copied, so the copy's scale and rotation start at their
            // defaults, while Unity copies the whole transform.
            Copy.transform.position = Original.transform.position;
            Copy.transform.SetParent(Parent);
            foreach (Component C in Original.Components.Skip(1))
            {
                var CopyComponent = (Component)Activator.CreateInstance(C.GetType(), true);
                foreach (FieldInfo Field in OwnFields(C.GetType())) Field.SetValue(CopyComponent, Field.GetValue(C));
                CopyComponent.gameObject = Copy;
                if (CopyComponent is MonoBehaviour Script) Script.Coroutines = new List<IEnumerator>();
                Copy.Components.Add(CopyComponent);
                Map[C] = CopyComponent;
            }

            foreach (Transform Child in Original.transform.Children) CopyTree(Child.gameObject, Copy.transform, Map);
            Copy.ActiveSelf = Original.ActiveSelf;
            return Copy;
        }
    }
}
