/*
 * Builds a registry of scenario classes found by reflection and creates instances of them by name.
 * TryAddAssembly feeds every type in an assembly to TryAddType. TryAddType keeps only classes
 * marked with ScenarioInfoAttribute that have a public parameterless constructor and a public
 * Start method, keyed by the attribute's name; an End method is optional. CreateHand looks up a
 * name and returns a Handle that owns a fresh instance. The Handle's Start result can drive a
 * Scenario, and its TryEnd calls End when the class has one.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
namespace Game.Commands.Scenarios
{
    /// <summary>
    /// Scenario 类 信息
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ScenarioInfoAttribute : Attribute
    {
        public string name;

        public ScenarioInfoAttribute(string _name)
        {
            name = _name;
        }
    }

    /// <summary>
    /// Scenario类型缓存管理器
    /// </summary>
    public class ScenariosTypeCatchMgr : Singleton<ScenariosTypeCatchMgr>
    {
        public class Info
        {
            public string name;
            public Type type;
            public MethodInfo start;
            public MethodInfo end;
        }

        public class Handle
        {
            public Info info;
            object obj;
            internal Handle(Info _info)
            {
                info = _info;
                // Each handle creates its own instance, so script state is not shared between
                // handles.
                obj = Activator.CreateInstance(info.type);
            }

            /// <summary>
            /// 调用剧本的 Start 方法
            /// </summary>
            /// <returns></returns>
            public IEnumerator Start(params object[] objs)
            {
                // Arguments go to Start as given, and a count or type mismatch makes Invoke throw.
                // A result that is not an IEnumerator comes back as null.
                var v = info.start.Invoke(obj, objs);
                return v as IEnumerator;
            }

            /// <summary>
            /// Does nothing when the class has no End method.
            /// </summary>
            public void TryEnd()
            {
                if (info.end != null)
                {
                    info.end.Invoke(obj, ArrayPool<object>.zero);
                }
            }
        }

        Dictionary<string, Info> types = new Dictionary<string, Info>();

        public void TryAddType(Type _type)
        {
            // Only attributes declared on the type itself count, since inherit is false, and only
            // the first one is used.
            var cs = _type.GetCustomAttributes(typeof(ScenarioInfoAttribute), false);

            if (cs.Length == 0)
            {
                return;
            }

            var c = cs[0] as ScenarioInfoAttribute;


            if (c == null)
            {
                return;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            if (_type.GetConstructor(ArrayPool<Type>.zero) == null)
            {
                MyLog.LogError("Add Scenarios Type error!not find type:[{0}] Constructor", _type.FullName);
                return;
            }

            // The first type registered under a name wins. Later types with the same name are
            // logged and skipped.
            if (types.ContainsKey(c.name))
            {
                MyLog.LogError("Add Scenarios Type error!name:{0},the [{1}] type use same name with the type [{2}]", c.name, _type.FullName, types[c.name].type.FullName);
                return;
            }
            var v = new Info();
            v.name = c.name;
            v.type = _type;
            // GetMethod by name alone throws AmbiguousMatchException if Start is overloaded.
            v.start = _type.GetMethod("Start");
            if (v.start == null)
            {
                MyLog.LogError("Add Scenarios Type error!name:{0},the [{1}] type not find start method", c.name, _type.FullName);
                return;
            }

            v.end = _type.GetMethod("End");

            types.Add(c.name, v);
        }

        public void TryAddAssembly(Assembly assembly)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            Type[] t = assembly.GetTypes();

            foreach (var type in t)
            {
                TryAddType(type);
            }
        }

        public Handle CreateHand(string name)
        {
            Info v;
            if (!types.TryGetValue(name, out v))
            {
                // An unknown name returns null rather than throwing.
                return null;
            }
            var h = new Handle(v);
            return h;
        }

    }
}
