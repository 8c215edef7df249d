// Plain stand-in for Unity's engine (no rendering): Object.Instantiate of a view template, in the
// place of a prefab. A view is one GameObject as JSON: {"name": ..., "active": ...,
// "<ComponentTypeName>": {<serialized field values>}, ...}. The tree is built outside the scene,
// every field filled, and only then put in place, so that Awake/OnEnable see filled fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject go = Build(original.m_View);
            go.transform.SetParent(parent, false);   // into the scene: Awake/OnEnable now
            return go;
        }

        /// <summary>A detached GameObject from a view: each key other than name/active is a component.</summary>
        static GameObject Build(JObject view, string defaultName = null)
        {
            var go = NewObject(view, defaultName, null);
            foreach (JProperty p in view.Properties())
            {
                if (p.Name == "name" || p.Name == "active") continue;
                Component c = go.AddComponent(FindComponentType(p.Name));
                FillFields(c, (JObject)p.Value, go);
            }
            return go;
        }

        static GameObject NewObject(JObject values, string defaultName, GameObject parent)
        {
            var go = new GameObject((string)values["name"] ?? defaultName ?? "GameObject", true);
            go.m_ActiveSelf = (bool?)values["active"] ?? true;
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        static void FillFields(object target, JObject values, GameObject owner)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
            {
                object current = f.GetValue(target);
                if (values.TryGetValue(f.Name, out JToken token))
                    f.SetValue(target, Read(f.FieldType, token, owner, f.Name, current));
                else f.SetValue(target, Default(f.FieldType, owner, f.Name, current));
            }
        }

        static object Read(Type t, JToken token, GameObject owner, string name, object current)
        {
            if (t == typeof(GameObject))
            {
                GameObject go = Build((JObject)token, name);
                go.transform.SetParent(owner.transform, false);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(t)) return ComponentChild(t, (JObject)token, owner, name);
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load((string)token, t);
            Type element = t.IsArray ? t.GetElementType() : Serialization.ListElement(t);
            if (element != null)
            {
                JArray items = (JArray)token;
                IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    object v = Read(element, items[i], owner, name + i, null);
                    if (t.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }
            if (Serialization.IsPlainClass(t))
            {
                object obj = current ?? Activator.CreateInstance(t, true);
                FillPlain(obj, (JObject)token, owner);
                return obj;
            }
            return token.ToObject(t, JsonUtility.Serializer);
        }

        /// <summary>A left-out field: objects and components become blank active children named after
        /// the field; anything else keeps its initializer.</summary>
        static object Default(Type t, GameObject owner, string name, object current)
        {
            if (t == typeof(GameObject)) return NewObject(new JObject(), name, owner);
            if (typeof(Component).IsAssignableFrom(t)) return ComponentChild(t, new JObject(), owner, name);
            return current;
        }

        static Component ComponentChild(Type t, JObject values, GameObject owner, string name)
        {
            GameObject go = NewObject(values, name, owner);
            Component c = go.AddComponent(t);
            FillFields(c, values, go);
            return c;
        }

        static void FillPlain(object obj, JObject values, GameObject owner)
        {
            FillFields(obj, values, owner);
            if (obj is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        }

        /// <summary>A component type by simple name, from all loaded assemblies.</summary>
        static Type FindComponentType(string name)
        {
            if (s_Types.Count == 0)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type type in a.GetTypes())
                    {
                        if (type.IsAbstract || type.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(type)) continue;
                        s_Types.TryAdd(type.Name, type);
                    }
                }
            }
            return s_Types[name];
        }
    }
}
