// A stand-in for the Unity engine, written for running this project's scripts off Unity: finds and calls message methods (Awake, Update, SendMessage targets...) by name, public or private.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Messages
    {
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        static MethodInfo Find(Type type, string name)
        {
            if (!sCache.TryGetValue(type, out var methods)) sCache[type] = methods = new Dictionary<string, MethodInfo>();
            if (methods.TryGetValue(name, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && (found == null || m.GetParameters().Length == 0))
                        found = m;
            return methods[name] = found;
        }

        internal static bool Has(Type type, string name) { return Find(type, name) != null; }

        // Calls the method if the behaviour has it; an exception thrown inside is logged, as Unity does.
        internal static object Call(MonoBehaviour b, string name, object arg)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            // Text (the host's typed line) for a number or flag parameter is read as one, as a button's serialized argument is.
            if (ps.Length == 1 && arg is string && ps[0].ParameterType.IsPrimitive) arg = Convert.ChangeType(arg, ps[0].ParameterType);
            try
            {
                return m.Invoke(b, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
