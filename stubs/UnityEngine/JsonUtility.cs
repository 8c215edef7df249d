// Plain stand-in for Unity's engine (no rendering): JsonUtility, handed on to Newtonsoft.Json with
// Unity's field rules (public fields and non-public [SerializeField] ones; no properties, statics,
// readonly, delegates, [NonSerialized] or engine-object references), calling
// ISerializationCallbackReceiver at any depth.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        internal static readonly JsonSerializer Serializer = JsonSerializer.Create(s_Settings);

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, s_Settings);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonConvert.DeserializeObject<T>(json, s_Settings);
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonConvert.DeserializeObject(json, type, s_Settings);
        }

        sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                // A user class is an object of fields even when it is also a collection
                // (e.g. one derived from Dictionary<,>).
                if (Serialization.IsUserType(objectType)) return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Serialization.Fields(objectType).Where(f => !Serialization.HoldsEngineObject(f.FieldType)).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.PropertyName = member.Name;
                p.Readable = p.Writable = true;
                p.Ignored = false;
                return p;
            }
        }
    }

    /// <summary>Unity's rules for which fields are serialized (JsonUtility and views).</summary>
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Serialized fields, base classes first, up to (not including) UnityEngine's
        /// MonoBehaviour/Behaviour/Component/Object or any System.* base.</summary>
        internal static List<FieldInfo> Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out List<FieldInfo> cached)) return cached;
            var groups = new List<FieldInfo[]>();
            for (Type t = type; t != null && !IsStop(t); t = t.BaseType)
                groups.Insert(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
            var list = new List<FieldInfo>();
            foreach (FieldInfo[] g in groups)
                foreach (FieldInfo f in g)
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        list.Add(f);
            s_Fields[type] = list;
            return list;
        }

        static bool IsStop(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                || t == typeof(object) || t == typeof(ValueType) || (t.Namespace != null && t.Namespace.StartsWith("System"));
        }

        /// <summary>A class or struct of the game's or the engine's own (not System.*, not an enum,
        /// not a delegate).</summary>
        internal static bool IsUserType(Type t)
        {
            return !t.IsPrimitive && !t.IsEnum && !t.IsArray && !t.IsInterface && !t.IsPointer
                && !typeof(Delegate).IsAssignableFrom(t)
                && (t.Namespace == null || !(t.Namespace.StartsWith("System") || t.Namespace.StartsWith("Newtonsoft")));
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

        internal static bool HoldsEngineObject(Type t)
        {
            Type e = t.IsArray ? t.GetElementType() : ListElement(t) ?? t;
            return typeof(Object).IsAssignableFrom(e);
        }
    }
}
