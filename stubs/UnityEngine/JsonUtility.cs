// Plain stand-in for Unity's engine (no rendering): JsonUtility, handed on to Newtonsoft.Json with
// Unity's field rules (public fields and non-public [SerializeField] ones; no properties or statics).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
        };

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(s_Settings);

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, s_Settings); }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, s_Settings);
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Serialization.Fields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }

    /// <summary>Unity's rules for which fields are serialized (JsonUtility and views).</summary>
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Serialized fields, base classes first, up to (not including) UnityEngine's
        /// MonoBehaviour/Component or any System.* base.</summary>
        internal static List<FieldInfo> Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out List<FieldInfo> cached)) return cached;
            var groups = new List<FieldInfo[]>();
            for (Type t = type; t != null && !IsStop(t); t = t.BaseType)
                groups.Insert(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
            var list = new List<FieldInfo>();
            foreach (FieldInfo[] g in groups)
                foreach (FieldInfo f in g)
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        list.Add(f);
            s_Fields[type] = list;
            return list;
        }

        static bool IsStop(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Component) || (t.Namespace != null && t.Namespace.StartsWith("System"));
        }

        /// <summary>A type of the game's or the engine's own (not System.*).</summary>
        internal static bool IsUserType(Type t)
        {
            return t.Namespace == null || !t.Namespace.StartsWith("System");
        }

        /// <summary>A plain class that a view fills: [Serializable] (on it or a base), not abstract,
        /// not an engine object, with a parameterless constructor.</summary>
        internal static bool IsPlainClass(Type t)
        {
            if (!t.IsClass || t.IsAbstract || !IsUserType(t) || typeof(Object).IsAssignableFrom(t)) return false;
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return false;
            for (Type b = t; b != null; b = b.BaseType)
                if (b.IsDefined(typeof(SerializableAttribute), false)) return true;
            return false;
        }

        internal static Type ListElement(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }
    }
}
