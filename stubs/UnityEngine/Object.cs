// Stand-in for the engine's object model: objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_kName = "";
        internal bool m_bDestroyed;

        public virtual string name
        {
            get { return m_kName; }
            set { m_kName = value; }
        }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object p_kA, Object p_kB)
        {
            bool bANull = ReferenceEquals(p_kA, null) || p_kA.m_bDestroyed;
            bool bBNull = ReferenceEquals(p_kB, null) || p_kB.m_bDestroyed;
            if (bANull || bBNull)
            {
                return bANull && bBNull;
            }
            return ReferenceEquals(p_kA, p_kB);
        }

        public static bool operator !=(Object p_kA, Object p_kB)
        {
            return !(p_kA == p_kB);
        }

        public static implicit operator bool(Object p_kObject)
        {
            return p_kObject != null;
        }

        public override bool Equals(object p_kOther)
        {
            return p_kOther is Object kOther ? this == kOther : p_kOther == null && m_bDestroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Gives only the name, whereas Unity's ToString appends the type in parentheses after it.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static T Instantiate<T>(T p_kOriginal) where T : Object
        {
            return Instantiate(p_kOriginal, null);
        }

        public static T Instantiate<T>(T p_kOriginal, Transform p_kParent) where T : Object
        {
            return (T)Engine.Clone(p_kOriginal, p_kParent);
        }

        public static void Destroy(Object p_kObject)
        {
            Engine.Destroy(p_kObject);
        }

        /// <summary>
        /// Does nothing in this stub, whereas Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object p_kObject)
        {
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject kObject in Engine.SceneObjects())
            {
                T kFound = kObject.activeInHierarchy ? kObject.GetComponent<T>() : null;
                if (kFound != null)
                {
                    return kFound;
                }
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_kComponents = new List<Component>();
        internal bool m_bActive = true;
        internal bool m_bPrefab;
        private readonly Transform m_kTransform;

        public GameObject(string p_kName, params Type[] p_akComponents)
        {
            name = p_kName;
            // A RectTransform among the types becomes the object's transform.
            m_kTransform = Array.IndexOf(p_akComponents, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(m_kTransform);
            Engine.s_kObjects.Add(this);
            foreach (Type kType in p_akComponents)
            {
                if (kType != typeof(RectTransform) && kType != typeof(Transform))
                {
                    AddComponent(kType);
                }
            }
        }

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Transform transform { get { return m_kTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_bActive; } }

        public bool activeInHierarchy
        {
            get { return m_bActive && (m_kTransform.parent == null || m_kTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool p_bValue)
        {
            if (m_bActive == p_bValue)
            {
                return;
            }
            bool bWasActive = activeInHierarchy;
            m_bActive = p_bValue;
            if (bWasActive && !activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
            else if (!bWasActive && activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        internal void Attach(Component p_kComponent)
        {
            p_kComponent.m_kGameObject = this;
            m_kComponents.Add(p_kComponent);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type p_kType)
        {
            Component kComponent = (Component)Activator.CreateInstance(p_kType, true);
            Attach(kComponent);
            if (kComponent is MonoBehaviour kBehaviour && Engine.s_bRunning && Engine.InScene(this) && activeInHierarchy)
            {
                Engine.Wake(kBehaviour);
            }
            return kComponent;
        }

        public T GetComponent<T>()
        {
            foreach (Component kComponent in m_kComponents)
            {
                if (kComponent is T kFound && !kComponent.m_bDestroyed)
                {
                    return kFound;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Searches the object and its children even when they are inactive, unlike Unity's
        /// overload without includeInactive, which returns a component only from an active
        /// GameObject.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T kFound = GetComponent<T>();
            for (int i = 0; kFound == null && i < m_kTransform.childCount; i++)
            {
                kFound = m_kTransform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return kFound;
        }

        /// <summary>
        /// Also walks inactive objects, while Unity's overload without includeInactive only finds
        /// components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            T kFound = GetComponent<T>();
            if (kFound == null && m_kTransform.parent != null)
            {
                return m_kTransform.parent.gameObject.GetComponentInParent<T>();
            }
            return kFound;
        }
    }

    public class Component : Object
    {
        internal GameObject m_kGameObject;

        public GameObject gameObject { get { return m_kGameObject; } }
        public Transform transform { get { return m_kGameObject.transform; } }

        public override string name
        {
            get { return m_kGameObject.name; }
            set { m_kGameObject.name = value; }
        }

        public string tag
        {
            get { return m_kGameObject.tag; }
            set { m_kGameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_kGameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_kGameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return m_kGameObject.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_bEnabled = true;

        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value)
                {
                    return;
                }
                m_bEnabled = value;
                if (this is MonoBehaviour kBehaviour && Engine.s_bRunning && Engine.InScene(gameObject) && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        Engine.Wake(kBehaviour);
                    }
                    else
                    {
                        kBehaviour.Disable();
                    }
                }
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour m_kOwner;
        internal IEnumerator m_kRoutine;
        internal int m_iFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> s_kMethods = new Dictionary<string, MethodInfo>();

        internal bool m_bAwoken;
        internal bool m_bOnEnableCalled;
        internal bool m_bStarted;

        // Finds a message method declared anywhere below MonoBehaviour, private ones included.
        internal bool Call(string p_kMethod)
        {
            string kKey = GetType().FullName + ":" + p_kMethod;
            MethodInfo kMethod;
            lock (s_kMethods)
            {
                if (!s_kMethods.TryGetValue(kKey, out kMethod))
                {
                    for (Type kType = GetType(); kMethod == null && kType != typeof(MonoBehaviour); kType = kType.BaseType)
                    {
                        kMethod = kType.GetMethod(p_kMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    }
                    s_kMethods[kKey] = kMethod;
                }
            }
            if (kMethod == null)
            {
                return false;
            }
            try
            {
                kMethod.Invoke(this, null);
            }
            catch (TargetInvocationException kException)
            {
                ExceptionDispatchInfo.Capture(kException.InnerException).Throw();
            }
            return true;
        }

        internal void Disable()
        {
            if (m_bOnEnableCalled)
            {
                m_bOnEnableCalled = false;
                Call("OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator p_kRoutine)
        {
            Coroutine kCoroutine = new Coroutine { m_kOwner = this, m_kRoutine = p_kRoutine, m_iFrame = Engine.s_iFrame };
            // Runs to the first yield at once.
            if (p_kRoutine.MoveNext())
            {
                Engine.s_kCoroutines.Add(kCoroutine);
            }
            return kCoroutine;
        }

        public void Invoke(string p_kMethod, float p_fDelay)
        {
            Engine.s_kInvokes.Add(new KeyValuePair<MonoBehaviour, KeyValuePair<string, float>>(this, new KeyValuePair<string, float>(p_kMethod, Time.time + p_fDelay)));
        }

        public void CancelInvoke(string p_kMethod)
        {
            Engine.s_kInvokes.RemoveAll(kInvoke => kInvoke.Key == this && kInvoke.Value.Key == p_kMethod);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here, whereas Unity's attribute keeps it in its tooltip field.
        /// </summary>
        public TooltipAttribute(string p_kTooltip)
        {
        }
    }
}
