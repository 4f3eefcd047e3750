// A stand-in for the Unity engine, written for running this project's scripts off Unity: the Java bridge. A Java class is a C#
// stand-in type that the host registers by the Java name (AndroidJavaClass.Register("com.x.Y", typeof(Y))); its constructors,
// methods, fields and properties answer under their own names. A class nobody registered throws AndroidJavaException, as on a phone without it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal static readonly Dictionary<string, Type> sClasses = new Dictionary<string, Type>();
        const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly Type mType;
        readonly object mTarget;

        internal AndroidJavaObject(Type type, object target) { mType = type; mTarget = target; }

        internal static Type Lookup(string className)
        {
            Type t;
            if (!sClasses.TryGetValue(className, out t))
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            return t;
        }

        static object[] Unwrap(object[] args)
        {
            return (args ?? new object[0]).Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).mTarget : a).ToArray();
        }

        static object Invoke(Type type, object target, string name, object[] args, BindingFlags flags)
        {
            args = Unwrap(args);
            MethodInfo m = type.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name);
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.ToString()); }
        }

        static object Field(Type type, object target, string name, BindingFlags flags)
        {
            FieldInfo f = type.GetField(name, flags);
            if (f != null) return f.GetValue(target);
            PropertyInfo p = type.GetProperty(name, flags);
            if (p == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
            return p.GetValue(target, null);
        }

        static T Convert<T>(object r)
        {
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
                return (T)(r == null || r is AndroidJavaObject ? r : new AndroidJavaObject(r.GetType(), r));
            if (r == null) return default(T);
            return r is T ? (T)r : (T)System.Convert.ChangeType(r, typeof(T));
        }

        public void Call(string methodName, params object[] args) { Invoke(mType, mTarget, methodName, args, Instance); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(mType, mTarget, methodName, args, Instance)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(mType, null, methodName, args, Static); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(mType, null, methodName, args, Static)); }
        public T GetStatic<T>(string fieldName) { return Convert<T>(Field(mType, null, fieldName, Static)); }
        // No Java reference to drop off a phone.
        public void Dispose() { }
        public override string ToString() { return mTarget != null ? mTarget.ToString() : mType.FullName; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Lookup(className), null) { }

        public static void Register(string className, Type standIn) { sClasses[className] = standIn; }
        // The host of a build without Java (the desktop) forgets them all.
        public static void UnregisterAll() { sClasses.Clear(); }
    }
}
