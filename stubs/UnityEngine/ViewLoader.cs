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
        const int MaxDepth = 8;   // how deep left-out component fields make blank children
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static int s_AssemblyCount;

        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original.m_View == null) throw new ArgumentException("Only views loaded with Resources.Load can be instantiated here.");
            GameObject go = Build(original.m_View, 0);
            go.name = original.name;
            go.transform.SetParent(parent, false);   // into the scene: Awake/OnEnable now
            return go;
        }

        /// <summary>A detached GameObject from a view: each key other than name/active is a component.</summary>
        static GameObject Build(JObject view, int depth, string defaultName = null)
        {
            var go = NewObject(view, defaultName, null);
            foreach (JProperty p in view.Properties())
            {
                if (p.Name == "name" || p.Name == "active") continue;
                Type t = FindComponentType(p.Name);
                if (t == null) Debug.LogWarning("View " + go.name + ": no component type " + p.Name);
                else AddAndFill(go, t, p.Value, depth);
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

        static void AddAndFill(GameObject go, Type t, JToken value, int depth)
        {
            Component c = go.AddComponent(t);
            FillComponent(c, value as JObject ?? new JObject(), depth, false);
        }

        /// <summary>Fills a component's fields; with extras (a component value on a child of its own),
        /// "name"/"active" are the child's and a key naming a component type adds that component.</summary>
        static void FillComponent(Component c, JObject values, int depth, bool extras)
        {
            HashSet<string> used = FillFields(c, values, c.m_GameObject, depth);
            foreach (JProperty p in values.Properties())
            {
                if (used.Contains(p.Name)) continue;
                if (p.Name == "enabled" && c is Behaviour b) { b.enabled = (bool)p.Value; continue; }
                if (extras && (p.Name == "name" || p.Name == "active")) continue;
                Type t = extras ? FindComponentType(p.Name) : null;
                if (t != null) AddAndFill(c.m_GameObject, t, p.Value, depth);
                else Debug.LogWarning("View " + c.name + ": " + c.GetType().Name + " has no serialized field " + p.Name);
            }
            if (c is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        }

        static HashSet<string> FillFields(object target, JObject values, GameObject owner, int depth)
        {
            var used = new HashSet<string>();
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
            {
                object current = f.GetValue(target);
                if (values.TryGetValue(f.Name, out JToken token))
                {
                    used.Add(f.Name);
                    f.SetValue(target, Read(f.FieldType, token, owner, f.Name, depth, current));
                }
                else f.SetValue(target, Default(f.FieldType, owner, f.Name, depth, current));
            }
            return used;
        }

        static object Read(Type t, JToken token, GameObject owner, string name, int depth, object current)
        {
            if (token.Type == JTokenType.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(GameObject))
            {
                GameObject go = Build(Expect<JObject>(token, name), depth + 1, name);
                go.transform.SetParent(owner.transform, false);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(t)) return ComponentChild(t, Expect<JObject>(token, name), owner, name, depth + 1);
            if (typeof(Object).IsAssignableFrom(t))
            {
                string path = (string)token;
                Object asset = Resources.Load(path, t);
                if (asset == null) Debug.LogWarning("View: no " + t.Name + " at Resources/" + path);
                return asset;
            }
            Type element = t.IsArray ? t.GetElementType() : Serialization.ListElement(t);
            if (element != null)
            {
                JArray items = Expect<JArray>(token, name);
                IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                {
                    object v = Read(element, items[i], owner, name + i, depth, null);
                    if (t.IsArray) list[i] = v; else list.Add(v);
                }
                return list;
            }
            if (Serialization.IsPlainClass(t))
            {
                object obj = current ?? Activator.CreateInstance(t, true);
                FillPlain(obj, Expect<JObject>(token, name), owner, depth + 1);
                return obj;
            }
            return token.ToObject(t, JsonUtility.Serializer);
        }

        /// <summary>A left-out field: objects and components become blank active children named after
        /// the field; arrays/lists empty, plain classes new; anything else keeps its initializer.</summary>
        static object Default(Type t, GameObject owner, string name, int depth, object current)
        {
            if (t == typeof(GameObject))
                return depth >= MaxDepth ? null : NewObject(new JObject(), name, owner);
            if (typeof(Component).IsAssignableFrom(t))
                return depth >= MaxDepth || t.IsAbstract ? null : ComponentChild(t, new JObject(), owner, name, depth + 1);
            if (typeof(Object).IsAssignableFrom(t)) return current;
            if (current != null) { if (Serialization.IsPlainClass(t)) FillPlain(current, new JObject(), owner, depth + 1); return current; }
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (Serialization.ListElement(t) != null) return Activator.CreateInstance(t);
            if (t == typeof(string)) return "";
            if (Serialization.IsPlainClass(t) && depth < MaxDepth)
            {
                object obj = Activator.CreateInstance(t, true);
                FillPlain(obj, new JObject(), owner, depth + 1);
                return obj;
            }
            return current;
        }

        static Component ComponentChild(Type t, JObject values, GameObject owner, string name, int depth)
        {
            if (t.IsAbstract)
            {
                Debug.LogWarning("View: field " + name + " has the abstract type " + t.Name);
                return null;
            }
            GameObject go = NewObject(values, name, owner);
            Component c = go.AddComponent(t);
            FillComponent(c, values, depth, true);
            return c;
        }

        static void FillPlain(object obj, JObject values, GameObject owner, int depth)
        {
            if (depth > MaxDepth) return;
            HashSet<string> used = FillFields(obj, values, owner, depth);
            foreach (JProperty p in values.Properties())
                if (!used.Contains(p.Name)) Debug.LogWarning("View: " + obj.GetType().Name + " has no serialized field " + p.Name);
            if (obj is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        }

        static T Expect<T>(JToken token, string name) where T : JToken
        {
            return token as T ?? throw new FormatException("View: field " + name + " needs a JSON " + (typeof(T) == typeof(JArray) ? "array" : "object") + ", not " + token.Type);
        }

        /// <summary>A component type by simple (or full) name, from all loaded assemblies.</summary>
        static Type FindComponentType(string name)
        {
            if (s_Types.TryGetValue(name, out Type t)) return t;
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (assemblies.Length == s_AssemblyCount) return null;
            s_AssemblyCount = assemblies.Length;
            s_Types.Clear();
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type type in types)
                {
                    if (type == null || type.IsAbstract || type.IsGenericTypeDefinition || !typeof(Component).IsAssignableFrom(type)) continue;
                    s_Types.TryAdd(type.Name, type);
                    s_Types.TryAdd(type.FullName, type);
                }
            }
            return s_Types.TryGetValue(name, out t) ? t : null;
        }
    }
}
