// Stands in for Unity's Android Java bridge: Java class names resolve to the C# stand-ins of the same full name; UnitySendMessage answers on the next frame.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal object Instance;
        internal Type Type;

        internal AndroidJavaObject(Type type, object instance)
        {
            Type = type;
            Instance = instance;
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            Type = FindClass(className);
            Instance = Activator.CreateInstance(Type, args);
        }

        internal static Type FindClass(string className)
        {
            var type = typeof(AndroidJavaObject).Assembly.GetType(className);
            if (type == null)
            {
                throw new ArgumentException("No Java class " + className);
            }
            return type;
        }

        static object Invoke(Type type, object instance, string methodName, object[] args)
        {
            var flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            // Matches only by name and argument count, whereas Unity builds a JNI signature from
            // the argument types, so overloads with the same number of arguments can be told apart
            // there.
            var method = type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new MissingMethodException(type.FullName, methodName);
            }
            return method.Invoke(instance, args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).Instance : a).ToArray());
        }

        static T Wrap<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            return (T)value;
        }

        static MemberInfo Member(Type type, string name, BindingFlags flags)
        {
            return (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
        }

        static object GetValue(Type type, object instance, string name)
        {
            var flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
            var member = Member(type, name, flags);
            return member is FieldInfo ? ((FieldInfo)member).GetValue(instance) : ((PropertyInfo)member).GetValue(instance);
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(Type, Instance, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(Type, Instance, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(Type, null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Wrap<T>(Invoke(Type, null, methodName, args));
        }

        public T Get<T>(string fieldName)
        {
            return Wrap<T>(GetValue(Type, Instance, fieldName));
        }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(GetValue(Type, null, fieldName));
        }

        public void Set<T>(string fieldName, T value)
        {
            var member = Member(Type, fieldName, BindingFlags.Public | BindingFlags.Instance);
            if (member is FieldInfo)
            {
                ((FieldInfo)member).SetValue(Instance, value);
            }
            else
            {
                ((PropertyInfo)member).SetValue(Instance, value);
            }
        }

        /// <summary>
        /// Releases nothing in this stub; in Unity, Dispose frees the reference to the Java object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static void UnitySendMessage(string gameObject, string methodName, string message)
        {
            UnityEngine.Engine.QueueMessage(gameObject, methodName, message);
        }
    }
}
