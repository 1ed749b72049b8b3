// Stands in for UnityEngine.Object: names, Unity's destroyed-equals-null, Destroy, Instantiate and the scene searches.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool _destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal Object MemberwiseCopy()
        {
            return (Object)MemberwiseClone();
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o._destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a;
            bool bNull = !b;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Engine.QueueDestroy(obj);
        }

        /// <summary>
        /// The body is empty, so this call marks nothing to be kept across scene loads. In Unity it
        /// moves the object to a scene that survives loading another.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original)
        {
            return Prefabs.Clone(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Prefabs.Clone(original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Engine.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T)
                {
                    found.Add(go as T);
                }
                foreach (var c in go.Components)
                {
                    if (c is T)
                    {
                        found.Add(c as T);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
