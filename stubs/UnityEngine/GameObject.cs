// Stands in for UnityEngine.GameObject: components, activation with its messages, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool IsAsset;
        bool _activeSelf = true;

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            IsAsset = asset;
            AddComponent<Transform>();
            if (!asset)
            {
                Engine.Register(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)Components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is kept here. Unity accepts only layers 0 to 31 and logs an error for any other
        /// value.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
            internal set { _activeSelf = value; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (IsAsset || _destroyed)
                {
                    return false;
                }
                var parent = transform.parent;
                return _activeSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            Components.Add(c);
            if (activeInHierarchy)
            {
                Engine.Activate(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);
        }

        public T[] GetComponents<T>()
        {
            return Components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy && !IsAsset)
            {
                return default(T);
            }
            var c = GetComponent<T>();
            if (c != null)
            {
                return c;
            }
            foreach (var child in transform.Children)
            {
                c = child.gameObject.GetComponentInChildren<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            // Only an exact name match is found here. Unity also reads a name containing '/' as a
            // path through the hierarchy.
            return Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (var c in Components.OfType<MonoBehaviour>().ToList())
            {
                for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    var method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                    if (method != null)
                    {
                        received = true;
                        try
                        {
                            method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { value });
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException);
                        }
                        break;
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
