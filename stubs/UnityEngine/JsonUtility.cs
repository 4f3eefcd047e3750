// A stand-in for the Unity engine, written for running this project's scripts off Unity: JsonUtility over Newtonsoft.Json,
// with Unity's rules: fields only (public or [SerializeField], not [NonSerialized]), no properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Runs on Newtonsoft.Json, so unlike Unity's JsonUtility it also handles dictionaries and
    /// top-level arrays, and nested classes need no [Serializable] mark.
    /// </summary>
    public static class JsonUtility
    {
        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
                return fields;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings sSettings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj)
        {
            return obj == null ? "" : JsonConvert.SerializeObject(obj, sSettings);
        }
        public static T FromJson<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json, sSettings);
        }
    }
}
